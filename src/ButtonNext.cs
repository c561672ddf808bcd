/*
 * A click either messages the phase manager with this object's tag or loads the next scene by
 * build index. From scene_1_Shop, when fruits can't be cut, one scene is skipped: index 1 loads 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonNext : MonoBehaviour {

	public GameObject goNextPhaseManager;
    public bool bMessageToManager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		if (this.enabled) {
			if (bMessageToManager) {
				goNextPhaseManager.SendMessage ("NextPhase", this.gameObject.tag);
			} else {
				int iBuildIndex = SceneManager.GetActiveScene().buildIndex;
				if(SceneManager.GetActiveScene().name == "scene_1_Shop" && !GameManager.Instance.CanCutFruits()){
					iBuildIndex++;
				}
				SceneManager.LoadScene(++iBuildIndex);
			}
		}
	}
}
