using UnityEngine;

/// <summary>
/// Counts a fruit piece as landed once it falls below the target height, then hides it so it is
/// counted only once.
/// </summary>
public class FruitYChecker : MonoBehaviour
{
	public Transform transYTarger;
	public FruitsChecker fruitsChecker;

	// Update is called once per frame
	void Update ()
	{
		if (transform.position.y < transYTarger.position.y)
		{
			fruitsChecker.FruitEnd (tag);
			gameObject.SetActive (false);
		}
	}
}
