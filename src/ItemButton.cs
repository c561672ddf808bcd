/*
 * Turns a click on a decorating item into a DecoratingManager.ButtonClicked call. The call carries
 * the item's number, whether it is a main item and its sprite name, and locked items are skipped.
 */
using UnityEngine;

public class ItemButton : MonoBehaviour {

    public bool bMainItem;
    public DecoratingManager decoratingManager;
    
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnClick()
    {
        // The number is the part of the name after its first four characters, with one leading
        // zero removed: Item07 gives 7 and Item12 gives 12. A failed parse leaves 0, which the
        // check below rejects.
        string sNo = gameObject.name.Substring(4);
        Debug.Log("Button On Click sNo: " + sNo + " "+gameObject.name);
        string sFirstChar = sNo.Substring(0, 1);
        if (sFirstChar == "0")
        {
            sNo = sNo.Substring(1);
        }
        int iNo = 0;
        int.TryParse(sNo,out iNo);
        GameObject goSprite = transform.Find("Sprite").gameObject;
        Debug.Log("Button On Click " + iNo + " " + sNo + " " + goSprite.GetComponent<UISprite>().spriteName);
        if (iNo > 0) {
            // Buttons without a UIButtonCustom are always forwarded.
            if (gameObject.GetComponent<UIButtonCustom>()!=null) {
                if (!gameObject.GetComponent<UIButtonCustom>().isLocked) {
                    decoratingManager.ButtonClicked(iNo, bMainItem, goSprite.GetComponent<UISprite>().spriteName);
                }
            } else {
                decoratingManager.ButtonClicked(iNo, bMainItem, goSprite.GetComponent<UISprite>().spriteName);
            }
        }
    }
}
