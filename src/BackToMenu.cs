/*
 * A click hides the other dialogs and shows the exit dialog when one is assigned; otherwise it
 * loads the menu scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackToMenu : MonoBehaviour
{
    public GameObject exitDialog;
	public GameObject dialogsManager;
    public bool isFinalScene;

    void OnClick()
    {
        if (exitDialog != null)
        {
			dialogsManager.SendMessage("hideDialogs");
            exitDialog.SetActive(true);
        }
        else
        {
            SceneManager.LoadScene("Scene_0_Menu");
        }
    }
}
