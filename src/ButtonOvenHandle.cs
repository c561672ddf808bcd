using UnityEngine;

/// <summary>
/// Opens the oven when clicked at rest; the animation is paused elsewhere at its open frames.
/// </summary>
public class ButtonOvenHandle : MonoBehaviour {

	private UISpriteAnimationCustom animOven;
	public GameObject ovenObject;
	public GameObject handObject;

    // Use this for initialization
    void Start () {
        animOven = ovenObject.GetComponent<UISpriteAnimationCustom>();
	}

    // Update is called once per frame
    void Update () {
		
	}

	void OnClick()
	{
		// Only from frame 0, so clicks during or after opening do nothing.
		if (animOven.frameIndex == 0)
		{
            handObject.SetActive(false);
            animOven.Play();
        }
	}

}
