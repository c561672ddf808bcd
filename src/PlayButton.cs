using UnityEngine;

/// <summary>
/// Starts the play animation by enabling its Animator on click.
/// </summary>
public class PlayButton : MonoBehaviour {

    public Animator animator;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
        Debug.Log("Play");
        animator.enabled = true;
    }
}
