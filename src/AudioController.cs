/*
 * Keeps a mute flag in PlayerPrefs and applies it to the global AudioListener volume and to an
 * optional button sprite. Awake applies the stored state, and OnClick flips it and saves it.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	public UISprite buttonSprite;
	// Use this for initialization
	void Awake() {
		if (PlayerPrefs.GetInt("Mute") == 1){
			AudioListener.volume = 0;
			if(buttonSprite != null)
				buttonSprite.spriteName = "button_sound_off";
		}

		else{
			AudioListener.volume = 1;
			if(buttonSprite != null)
				buttonSprite.spriteName = "button_sound_on";
		}
	}
	
	void OnClick () {
		transform.localScale = new Vector3(.9f,.9f,1);
		// A missing key reads as 0, so the first click mutes and a fresh install starts unmuted.
		if (PlayerPrefs.GetInt("Mute") == 0){
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("Mute", 1);
			if(buttonSprite != null)
				buttonSprite.spriteName = "button_sound_off";
		}
		
		else{
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("Mute", 0);
			if(buttonSprite != null)
				buttonSprite.spriteName = "button_sound_on";
		}
		PlayerPrefs.Save();
		transform.localScale = new Vector3(1,1,1);
	}

}
