/*
 * Counts the fruits that FruitYChecker reports as fallen into the bowl. After iFruitsMax of them
 * it tilts back, returns to its place and reports its tag to CakeManager as done.
 */
using UnityEngine;
using System.Collections;

public class FruitsChecker : MonoBehaviour
{
	public CakeManager cakeManager;

	public PolygonCollider2D collBowl;

	public int iFruitsCnt, iFruitsMax = 10;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void FruitEnd(string sTag)
	{
		iFruitsCnt += 1;
		// Equality means completion fires only once, on exactly the tenth fruit by default; later
		// fruits only raise the count.
		if (iFruitsCnt == iFruitsMax)
		{
			TweenRotation tweenOut = GetComponent<TweenRotation> ();
			tweenOut.duration = 0.5f;
			tweenOut.enabled = true;
			tweenOut.PlayReverse ();
			GetComponent<BringToPos> ().BringToTransPosition ();
			cakeManager.SpecialProductEnd (tag);
		}
	}

	public void DragRotationEnded(GameObject goProduct)
	{
		StartCoroutine (DisableCollider ());
	}

	/// <summary>
	/// The bowl collider is disabled two seconds after the drag rotation ends.
	/// </summary>
	IEnumerator DisableCollider ()
	{
		yield return new WaitForSeconds(2);
		collBowl.enabled = false;
	}
}
