/*
 * Closes the exit dialog by deactivating it and leaves the current scene as it is.
 */
using UnityEngine;

public class DialogButtonNo : MonoBehaviour {

    public GameObject exitDialog;

    public void OnClick()
    {
        exitDialog.SetActive(false);
    }
}
