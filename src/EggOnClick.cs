/*
 * Cracks a dropped egg when clicked, swapping to the broken sprite and moving the yolk into the
 * bowl. When its own BringToPos move ends, it tells CakeManager this egg is done.
 */
using UnityEngine;

public class EggOnClick : MonoBehaviour
{
	public GameObject goSpriteEgg, goSpriteEggBroken, goSpriteEggYolk;
	public CakeManager cakeManager;

	// Use this for initialization
	void Start ()
	{

	}

	void OnClick ()
	{
		// Acts only after CakeManager.OnDropItem has enabled this component; the collider is then
		// switched off so later clicks do nothing.
		if(enabled)
		{

			GameObject goEggSound = gameObject.transform.Find ("EggSound").gameObject;
			goEggSound.SetActive (true);
			goEggSound.GetComponent<UIPlaySound> ().Play ();
			gameObject.GetComponent<BoxCollider> ().enabled = false;
			NGUITools.SetActive (goSpriteEgg, false);
			NGUITools.SetActive (goSpriteEggBroken, true);
			goSpriteEggYolk.GetComponent<UISprite> ().enabled = true;
			goSpriteEggYolk.GetComponent<BringToPos> ().BringToTransPosition ();
		}
	}

	/// <summary>
	/// Hides the yolk, moves the egg again and reports this object's own tag rather than sTag, so
	/// CakeManager marks the right egg.
	/// </summary>
	public void BringToPosEnd(string sTag)
	{
		goSpriteEggYolk.GetComponent<UISprite> ().enabled = false;
		GetComponent<BringToPos> ().BringToTransPosition ();
		cakeManager.SpecialProductEnd (tag);
	}
}
