/*
 * Switches a pair of on/off sprites, either when buttonOnOff is clicked (the listener is added in
 * Start) or through changeState. When the "on" sprite becomes active, it plays a child
 * "TurnOnSound".
 */
using UnityEngine;

public class ButtonOnOff : MonoBehaviour {

    public GameObject buttonOnOff;

    public GameObject spriteOff;
    public GameObject spriteOn;

    public ButtonOnOff buttonTest;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(buttonOnOff).onClick += OnButtonOnOffClicked;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The sound is looked up under the clicked button.
    /// </summary>
    void OnButtonOnOffClicked(GameObject goButton)
    {
        // Each sprite is flipped on its own, so the two must start in opposite states to stay
        // exclusive.
        spriteOff.SetActive(!spriteOff.activeSelf);
        spriteOn.SetActive(!spriteOn.activeSelf);
        if (spriteOn.activeSelf)
        {
            GameObject goSound = goButton.transform.Find("TurnOnSound").gameObject;
            goSound.SetActive(true);
            goSound.GetComponent<UIPlaySound>().Play();
        }
    }

    public void changeState()
    {
        spriteOff.SetActive(!spriteOff.activeSelf);
        spriteOn.SetActive(!spriteOn.activeSelf);
        if (spriteOn.activeSelf)
        {
            // Unlike the click handler, this looks up the sound under this object, not under the
            // clicked button.
            GameObject goSound = gameObject.transform.Find("TurnOnSound").gameObject;
            goSound.SetActive(true);
            goSound.GetComponent<UIPlaySound>().Play();
        }
    }

}
