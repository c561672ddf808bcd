/*
 * Turns a press on the object into a one-shot rotation played by a TweenRotation, then reports
 * when it ends and plays a sound chosen by the object's name. Each enable clears the flags and
 * accepts presses only after half a second. The first press after that turns drag and drop off and
 * starts the tween, and later presses are ignored while bIsRotating stays set. RotationFinish
 * notifies goNotifyRotEnded, plays the sound and disables the script, so the script acts again
 * only after it is enabled anew.
 */
using UnityEngine;
using System.Collections;

public class RotateOnStartDrag : MonoBehaviour
{
    public GameObject goNotifyRotEnded;
    public GameObject goDragDropManager;

    private bool bIsRotating;
    private bool bChecking;

	
	void Start () 
    {
        bIsRotating = false;
        bChecking = false;    
	}

    void Update()
    {

    }
    
    void OnPress(bool isPressed) 
	{
        if (!this.enabled || bIsRotating)
            return;

        if (isPressed)
        {
            // Presses in the first 0.5 seconds after enabling pass through without effect.
            if (bChecking)
            {
                if (goDragDropManager)
                {
                    goDragDropManager.SendMessage("DragAndDropAction", !isPressed);
                }
                Debug.Log("---- OnPress On Start Drag ---");
                this.bIsRotating = true;
                this.GetComponent<TweenRotation>().enabled = true;


            }
        }
	}

    void OnEnable()
    {
        Debug.Log("---- OnEnable On Start Drag ---");
        bIsRotating = false;
        bChecking = false;
        StartCoroutine(StartOnPressChecking());
    }

    IEnumerator StartOnPressChecking()
    {
        yield return new WaitForSeconds(0.5f);
        bChecking = true;

    }
    
    public void RotationFinish()
    {
        // Only the first call after enabling does anything, because the call disables the script
        // at its end.
        if (this.enabled)
        {
            if (goNotifyRotEnded)
            {
                goNotifyRotEnded.SendMessage("DragRotationEnded", gameObject);

                Debug.Log("RotationFinish object name: " + gameObject.name);

                GameObject soundObj;

                // Only these six object names have a sound. Any other name leaves soundObj null,
                // and nothing is played.
                switch (gameObject.name)
                {
                    case "Milk":
                        soundObj = gameObject.transform.Find("MilkSound").gameObject;
                        break;
                    case "Salt":
                        soundObj = gameObject.transform.Find("SaltSound").gameObject;
                        break;
                    case "Sugar":
                        soundObj = gameObject.transform.Find("SugarSound").gameObject;
                        break;
                    case "Butter":
                        soundObj = gameObject.transform.Find("ButterSound").gameObject;
                        break;
                    case "Flour":
                        soundObj = gameObject.transform.Find("FlourSound").gameObject;
                        break;
                    case "Fruits":
                        soundObj = gameObject.transform.Find("FruitsSound").gameObject; 
                        break;
                    default:
                        soundObj = null;
                        break;
                }

                if (soundObj != null)
                {
                    Debug.Log("Sound name: " + soundObj.name);
                    soundObj.SetActive(true);
                    soundObj.GetComponent<UIPlaySound>().Play();
                    // The child is active just long enough to start the UIPlaySound and is turned
                    // off again within the same call.
                    soundObj.SetActive(false);
                }
                             
            }
            // The script is disabled even when no listener is set, so the sound and the notice
            // depend on goNotifyRotEnded but the shutdown does not.
            this.enabled = false;
        }
    }

}
