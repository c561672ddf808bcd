/*
 * Confirms leaving for the menu scene. If a BackButton object exists and is marked as the final
 * scene, it first calls an analytics method on the current Android activity.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogButtonYes : MonoBehaviour {

    public void OnClick() {
        GameObject goButton = GameObject.Find("BackButton");
        if ( (goButton != null ) && (goButton.GetComponent<BackToMenu>().isFinalScene) ) {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("finalSceneSendAnalytics", "BtnBackToMenu");
        }
        SceneManager.LoadScene("Scene_0_Menu");
    }
}
