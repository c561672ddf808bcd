/*
 * When this object falls below the target height, it reverses the parent's rotation, returns the
 * parent, reports its tag to the cake manager and deactivates itself so this happens once.
 */
using UnityEngine;

public class ButterChecker : MonoBehaviour
{
    public Transform transButterYTarger;
    public CakeManager cakeManager;

	// Update is called once per frame
	void Update () {
        if (this.transform.position.y < transButterYTarger.position.y) 
        {
            this.GetComponentInParent<TweenRotation>().enabled = true;
            this.GetComponentInParent<TweenRotation>().PlayReverse();
            this.GetComponentInParent<BringToPos>().BringToTransPosition();
            cakeManager.SpecialProductEnd(this.tag);
            this.gameObject.SetActive(false);
        }
	}
}
