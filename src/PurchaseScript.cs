/*
 * Starts an in-app purchase on Android and unlocks grid items once it completes. OnClick reads the
 * item type held by the unlock dialog's XmlLanguagesReader, or uses buy_premium for the premium
 * button, and passes its enum name to the activity's launchPurchase method. PurchaseComplete
 * receives a product name string, maps it back to a PurchaseItems value in itemsType, and clears
 * isLocked on the matching grid items. PurchaseFailed only closes the dialog.
 */
using UnityEngine;

public class PurchaseScript : MonoBehaviour
{
    public GameObject unlockDialog;

    public PurchaseItems purchaseItem;

    public GameObject[] gridItemsToUnlock;

    private PurchaseItems itemsType;

    public bool premiumButton;

    private void OnClick()
    {
        Debug.Log("PurchaseScript - onClick");
        AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        itemsType = unlockDialog.GetComponent<XmlLanguagesReader>().itemsType;
        Debug.Log("PURCHASESCRIPT: " + itemsType.ToString());
        if (premiumButton)
        {
            purchaseItem = PurchaseItems.buy_premium;
        }
        else
        {
            purchaseItem = itemsType;
        }

        // Enum ToString yields the member name, such as "buy_fruits", which is the same set of
        // strings PurchaseComplete switches on.
        currentActivity.Call("launchPurchase", purchaseItem.ToString());
    }

    public void PurchaseComplete(string returnValue)
    {
        unlockDialog.SetActive(false);
        // A string matching no case leaves itemsType at its earlier value, the one OnClick last
        // read.
        switch (returnValue)
        {
            case "buy_fruits":
                itemsType = PurchaseItems.buy_fruits;
                break;
            case "buy_cookies":
                itemsType = PurchaseItems.buy_cookies;
                break;
            case "buy_creams":
                itemsType = PurchaseItems.buy_creams;
                break;
            case "buy_candy":
                itemsType = PurchaseItems.buy_candy;
                break;
            case "buy_topping":
                itemsType = PurchaseItems.buy_topping;
                break;
            case "buy_tablecloth":
                itemsType = PurchaseItems.buy_tablecloth;
                break;
            case "buy_shape":
                itemsType = PurchaseItems.buy_shape;
                break;
            case "buy_flour":
                itemsType = PurchaseItems.buy_flour;
                break;
            case "buy_plates":
                itemsType = PurchaseItems.buy_plates;
                break;
            case "buy_backgrounds":
                itemsType = PurchaseItems.buy_backgrounds;
                break;
            case "buy_premium":
                itemsType = PurchaseItems.buy_premium;
                break;
        }
        Debug.Log("PurchaseComplete " + itemsType);

        for (int i = 0; i < gridItemsToUnlock.Length; i++)
        {
            Debug.Log("PurchaseComplete: " + itemsType + " dialog items unlock" + gridItemsToUnlock[i].GetComponentInChildren<ShowUnlockDialog>().itemType); 
            // buy_premium unlocks every listed grid item; any other type unlocks only those whose
            // child ShowUnlockDialog has the bought type. Each grid item must have a
            // ShowUnlockDialog in its children, or the itemType read throws.
            if (PurchaseItems.buy_premium.Equals(itemsType) || gridItemsToUnlock[i].GetComponentInChildren<ShowUnlockDialog>().itemType.Equals(itemsType)) 
            {
                // Only direct children are visited, and those without a UIButtonCustom are
                // skipped.
                foreach (Transform child in gridItemsToUnlock[i].transform)
                {
                    if (child.gameObject.GetComponent<UIButtonCustom>() != null) {
                        child.gameObject.GetComponent<UIButtonCustom>().isLocked = false;    
                    }
                }
            }
        }
        unlockDialog.SetActive(false);
    }

    public void PurchaseFailed()
    {
        Debug.Log("PurchaseFailed");
        unlockDialog.SetActive(false);
    }
}
