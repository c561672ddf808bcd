/*
 * Static NGUI button helpers. One finds an object by name and sets isEnabled on every UIButton
 * below it, doing nothing if no object has that name. The other sets the lock flag on a
 * UIButtonCustom and turns off the CupcakeDragDropItem.
 */
using UnityEngine;

public class MyNGUITools : MonoBehaviour 
{

    public static void EnableButtonsInChildren(string sObjectName, bool bEnable)
    {
        GameObject go = GameObject.Find(sObjectName);
        if (go != null)
        {
            UIButton[] buttons = go.GetComponentsInChildren<UIButton>();
            foreach (UIButton button in buttons)
            {
                button.isEnabled = bEnable;
            }
        }
    }

    public static void LockButton(GameObject gameObject, bool bEnable)
    {
        if (gameObject.GetComponent<UIButtonCustom>() != null)
        {
            gameObject.GetComponent<UIButtonCustom>().isLocked = bEnable;
        }
        gameObject.GetComponent<CupcakeDragDropItem>().enabled = false;
    }




}
