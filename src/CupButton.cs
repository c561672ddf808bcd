/*
 * Handles a click on a cup: it reads the cup index from the object's name, tells the parent
 * FillingManager to start filling that cup, sends the bowl to this cup's position and turns off
 * every cup button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CupButton : MonoBehaviour {

    public Transform transBowlPos;

    private FillingManager fillingManager;

    // Use this for initialization
    void Start () {
        fillingManager = GetComponentInParent<FillingManager>();
    }
	
	// Update is called once per frame
	void Update () {
        
	}

    void OnClick()
    {
        Debug.Log("Cup Button On Click "+this.name);
        BringToPos bringToPosBowl = fillingManager.goBowl.GetComponent<BringToPos>();
        // The characters after the first three form the index. If parsing fails, iNo stays 0, so
        // slot 0 is filled.
        string sNo = this.name.Substring(3);
        int iNo = 0;
        int.TryParse(sNo,out iNo);
        fillingManager.FillingCup(iNo);
        bringToPosBowl.BringToPosition(transBowlPos.position,-1.0f);
        fillingManager.EnableButtons(false);
    }
}
