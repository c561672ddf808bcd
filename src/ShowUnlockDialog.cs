/*
 * Opens the shared unlock dialog for a locked item, or closes it if it is already open. Before
 * showing it, the click writes this item's PurchaseItems value into the dialog's
 * XmlLanguagesReader, where PurchaseScript.OnClick later reads it. It then refreshes the reader,
 * gives the video ad button this object to unlock, and picks the buy button's sprite for the item
 * type.
 */
using UnityEngine;

public class ShowUnlockDialog : MonoBehaviour
{
    public GameObject unlockDialog;
    public GameObject backAndroid;

    public GameObject dialogsManager;

    public PurchaseItems itemType;

    private void OnClick()
    {
        // Clicks on unlocked items do nothing, and this object must carry a UIButtonCustom.
        if (this.gameObject.GetComponent<UIButtonCustom>().isLocked)
        {
            if (unlockDialog.activeSelf == false)
            {
                Debug.Log("check itemType: " + itemType);
                // The dialog is one shared object, so each opening overwrites the item type and ad
                // target left by the previous item.
                unlockDialog.GetComponent<XmlLanguagesReader>().itemsType = itemType;
                unlockDialog.GetComponent<XmlLanguagesReader>().Reader();
                unlockDialog.GetComponent<XmlLanguagesReader>().updateView();
                unlockDialog.transform.Find("ButtonVideoAd").gameObject.GetComponent<AdRewardItemUnlock>()
                    .SetItemToUnlock(this.gameObject);
                // Other dialogs are hidden through the manager's hideDialogs message before this
                // one is activated.
                dialogsManager.SendMessage("hideDialogs");
                unlockDialog.SetActive(true);

                string buttonSprite;
                // buy_premium and any type without its own case fall to default, which uses the
                // same sprite as buy_flour.
                switch (itemType)
                {
                    case PurchaseItems.buy_fruits:
                        buttonSprite = "panel_kupna_owoce";
                        break;
                    case PurchaseItems.buy_creams:
                        buttonSprite = "panel_kupna_kremy";
                        break;
                    case PurchaseItems.buy_cookies:
                        buttonSprite = "panel_kupna_ciastka";
                        break;
                    case PurchaseItems.buy_candy:
                        buttonSprite = "panel_kupna_cukierki";
                        break;
                    case PurchaseItems.buy_topping:
                        buttonSprite = "panel_kupna_posypki";
                        break;
                    case PurchaseItems.buy_tablecloth:
                        buttonSprite = "panel_kupna_obrusy";
                        break;
                    case PurchaseItems.buy_shape:
                        buttonSprite = "panel_kupna_foremki";
                        break;
                    case PurchaseItems.buy_flour:
                        buttonSprite = "panel_kupna_button_03";
                        break;
                    case PurchaseItems.buy_plates:
                        buttonSprite = "panel_kupna_talerze";
                        break;
                    case PurchaseItems.buy_backgrounds:
                        buttonSprite = "panel_kupna_tla";
                        break;
                    default:
                        buttonSprite = "panel_kupna_button_03";
                        break;
                }

                // Both lookups are direct-child Find calls: BuyButton under the dialog, and
                // ButtonSprite under BuyButton.
                GameObject buyPanelButton = unlockDialog.transform.Find("BuyButton").gameObject;
                buyPanelButton.transform.Find("ButtonSprite").gameObject.GetComponent<UISprite>().spriteName =
                    buttonSprite;
            }
            else
            {
                // A click while the dialog is open closes it without changing its item type.
                unlockDialog.SetActive(false);
            }
        }
    }
}
