/*
 * Handles back navigation by closing the topmost open dialog: a visible purchase dialog first,
 * then the fbDialog, otherwise hiding the other dialogs and showing the exit dialog, or loading
 * the menu scene when no exit dialog is assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButton : MonoBehaviour
{
	public GameObject exitDialog;
	public GameObject dialogsManager;
	public GameObject purchaseDialog;
	public GameObject fbDialog;

    void OnClick()
    {
        if (purchaseDialog != null && purchaseDialog.activeSelf) {
            purchaseDialog.SetActive(false);
        } else if (fbDialog != null && fbDialog.activeSelf) {
            fbDialog.SetActive(false);
        } else if (exitDialog != null)
        {
            dialogsManager.SendMessage("hideDialogs");
            exitDialog.SetActive(true);
        }
        else
        {
            SceneManager.LoadScene("Scene_0_Menu");
        }
    }

	// Update is called once per frame
	void Update () {

		// Only the object named BackAndroid reacts to Escape, so other back buttons in the scene
		// don't fire as well; unlike a click, Escape never loads the menu.
		if (Input.GetKeyDown (KeyCode.Escape) && gameObject.name.Equals("BackAndroid")) {
			Debug.Log("onClick Escape");
            if (purchaseDialog != null && purchaseDialog.activeSelf) {
                purchaseDialog.SetActive(false);
            } else if (fbDialog != null && fbDialog.activeSelf) {
                fbDialog.SetActive(false);
            } else if (exitDialog != null) {
				dialogsManager.SendMessage("hideDialogs");
				exitDialog.SetActive(true);
			}
		}
	
	}
}
