/*
 * Drives the cake-making scene: the player drops products onto the bowl, pours or cracks them in,
 * then drags a mixer to finish the dough. OnDropItem places each product, DragRotationEnded starts
 * a timed pour or finishes mixing, and SpecialProductEnd completes the products that are not
 * poured. Update times each pour and shows an idle hint hand. CheckMixerPhase moves from
 * PouringProducts to Mixer once every product is in. The flags bProductOver, bEggOver and
 * bDragging, together with fNoActionStartTime, are shared across these paths and decide when the
 * hint hand appears and where it points.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using UnityEngine.SceneManagement; 

public class CakeManager : MonoBehaviour
{
	public Camera cam;
	public Transform transProductPos, transProductPosLeft, transButterPos;

	public GameObject goProductsContainer, goHand;
	public UISprite spriteFlour, spriteFruits, spriteMakedCake;

	public GameObject goMixer;
	public Transform transHandTarget, transMixerPos;
	public GameObject goNext;

	public GameObject goFlourInBowl;
	public UISprite spriteButterInBowl, spriteEgg1InBowl, spriteEgg2InBowl;
	public GameObject goSugarInBowl, goSaltInBowl, goMilkInBowl;
	public Transform transFlourPos, transEgg1Pos, transEgg2Pos;
	/// <summary>
	/// Indexed by the fruit type's integer value minus one in SetFruitsSprites, so 13 entries cover
	/// values 1 to 13.
	/// </summary>
	public Sprite[] arrSpritesFruits1 = new Sprite[13];
	public Sprite[] arrSpritesFruits2 = new Sprite[13];
    public GameObject goBigFruits;
    public GameObject goFruitsInBowl;

    public FruitsType m_fruitsType;

    public GameObject dialogsManager; //for support 

    /// <summary>
    /// True while a pour is being timed in Update; DragRotationEnded sets it and Update clears it
    /// once fPouringTime passes fMaxPouringTime.
    /// </summary>
    bool bPouring;
	GameObject goActualPouring;
	/// <summary>
	/// Length of a pour in seconds; it is also passed to SetSizeAndAlpha as the end of the fill
	/// range.
	/// </summary>
	float fPouringTime, fMaxPouringTime = 3f;
	ParticleSystem particleSys;

	/// <summary>
	/// Time of the last finished action; Update shows the hint hand once 1.5 s pass without
	/// dragging.
	/// </summary>
	float fNoActionStartTime;
	bool bDragging;
	bool bShowingHand;

	TweenPosition tweenPosition;

	/// <summary>
	/// CheckMixerPhase needs all of these flags set except bFruitsIn, which it needs only when
	/// bFruitsOnTheScreen is true.
	/// </summary>
	bool bButterIn, bSugarIn, bMilkIn, bFruitsIn, bFlourIn, bSaltIn, bEgg1In, bEgg2In;
	/// <summary>
	/// True from a drop onto the bowl until that product's pour or special action ends; while it is
	/// set, ShowHand starts from the dropped product instead of the next missing one.
	/// </summary>
	bool bProductOver;
	bool bEggOver;
	/// <summary>
	/// World position where the dropped product rests; it is the hint's start, or its end for eggs.
	/// </summary>
	Vector3 v3ProductOverPos;
	/// <summary>
	/// Set in Start only when the chosen fruit type is one of the thirteen listed; otherwise fruits
	/// are left out of the hint order and the mixer check.
	/// </summary>
	bool bFruitsOnTheScreen;
	bool bMixerOver;
	/// <summary>
	/// Bowl visual that grows during the current pour; it stays null for butter, eggs, fruits and
	/// the mixer.
	/// </summary>
	GameObject goProductInBowl;
	SetSizeAndAlpha setSizeAndAlpha;

	GameObject mixerSound;

	public GameObject bannerItemView;

	enum CakeState { PouringProducts = 0, Mixer = 1, End = 2 }

	CakeState cakeState;

	/// <summary>
	/// Cake colour from GameManager; it is reapplied to the finished dough sprite when mixing ends.
	/// </summary>
	Color colorMakedCake;

	// Use this for initialization
	void Start ()
	{
        cakeState = CakeState.PouringProducts;

        initBannerItemView ();

		goNext.SetActive(false);

		bButterIn = false; bSugarIn = false; bMilkIn = false; bFruitsIn = false; bFlourIn = false; bSaltIn = false; bEgg1In = false; bEgg2In = false;
		bFruitsOnTheScreen = false;
		bProductOver = false;
		bMixerOver = false;

		tweenPosition = goHand.GetComponent<TweenPosition> ();
		goMixer.SetActive (false);

		// Flour types 1 to 9 pick the matching sprite; any other value falls back to the first
		// one.
		int iFlourType = GameManager.Instance.GetFlourType();
		string sSpriteName = string.Empty;
		Color colorFlour = Color.white;
		switch (iFlourType)
		{
			case 1:
				sSpriteName = "cake_maka_01"; 
				break;
			case 2:
				sSpriteName = "cake_maka_02"; 
				break;
			case 3:
				sSpriteName = "cake_maka_03"; 
				break;
			case 4:
				sSpriteName = "cake_maka_04"; 
				break;
			case 5:
				sSpriteName = "cake_maka_05"; 
				break;
			case 6:
				sSpriteName = "cake_maka_06"; 
				break;
			case 7:
				sSpriteName = "cake_maka_07"; 
				break;
			case 8:
				sSpriteName = "cake_maka_08"; 
				break;
			case 9:
				sSpriteName = "cake_maka_09"; 
				break;
			default:
				sSpriteName = "cake_maka_01"; break;
		}
		// The tint comes from GameManager's cake colour, not from the flour type. It colours both
		// the bowl flour and the dough sprite, which stays hidden until the mixer is dropped.
		colorFlour = GameManager.Instance.GetCakeColor();
		colorMakedCake = colorFlour;
		if (sSpriteName.Length > 0)
		{
			spriteFlour.spriteName = sSpriteName;
		}
		goFlourInBowl.GetComponent<UISprite>().color = colorFlour;
		spriteMakedCake.color = colorFlour;
		spriteMakedCake.enabled = false;

		FruitsType fruitsType = GameManager.Instance.GetFruitsType ();
		SetFruitsSprites (fruitsType);

		// This switch only decides bFruitsOnTheScreen; the name is never assigned to a sprite. A
		// type outside the listed cases, such as fruits_0_not_chosen, leaves fruits out of the
		// flow.
		sSpriteName = string.Empty;
        switch (fruitsType)
		{
			case FruitsType.fruits_1_apples: sSpriteName = "owoce_01_jablka"; break;
			case FruitsType.fruits_2_banans: sSpriteName = "owoce_02_banany"; break;
			case FruitsType.fruits_3_peaches: sSpriteName = "owoce_03_brzoskwinie"; break;
			case FruitsType.fruits_4_ananas: sSpriteName = "owoce_04_ananas"; break;
			case FruitsType.fruits_5_strawberries: sSpriteName = "owoce_05_truskawka"; break;
			case FruitsType.fruits_6_pear: sSpriteName = "owoce_06_gruszka"; break;
			case FruitsType.fruits_7_watermelon: sSpriteName = "owoce_07_arbuz"; break;
			case FruitsType.fruits_8_plum: sSpriteName = "owoce_08_sliwka"; break;
			case FruitsType.fruits_9_cherries: sSpriteName = "owoce_09_czeresnie"; break;
			case FruitsType.fruits_10_blueberries: sSpriteName = "owoce_10_jagody"; break;
			case FruitsType.fruits_11_wildstrawberries: sSpriteName = "owoce_11_poziomki"; break;
			case FruitsType.fruits_12_blackberries: sSpriteName = "owoce_12_jezyny"; break;
			case FruitsType.fruits_13_raspberries: sSpriteName = "owoce_13_maliny"; break;
			default: break;
		}
		if (sSpriteName.Length > 0)
		{
			bFruitsOnTheScreen = true;
		}

		// All bowl contents start hidden; SpecialProductEnd and the pour visuals reveal parts of
		// them as products go in.
		ShowProductsInBowl (false);

		bDragging = false;
		fNoActionStartTime = Time.time;

		ShowHand (false);

		// Requires a child named MixerSound; Find returns null otherwise and the .gameObject
		// access throws.
		mixerSound = gameObject.transform.Find ("MixerSound").gameObject;

		// Calls gameFlowSendAnalytics with the active scene name on the current Android activity,
		// reached through UnityPlayer.
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call("gameFlowSendAnalytics", SceneManager.GetActiveScene().name);
    }

	/// <summary>
	/// Activates the banner only when neither the premium flag nor the no-ads flag is set;
	/// otherwise the banner keeps whatever active state it already had.
	/// </summary>
	void initBannerItemView(){
		bool premium = Preferences.GetBool (GameManager.PremiumKey);
		bool noAds = Preferences.GetBool (GameManager.NoAdsKey);
		if (!premium && !noAds) {
			bannerItemView.SetActive (true);
		}
	}


	// Update is called once per frame
	void Update () 
	{
		// Once the mixer finishes and the state is End, neither pour timing nor the hint hand
		// runs.
		if (cakeState != CakeState.End)
		{
			// While pouring, dialogs are hidden every frame and the scene counts as dragging, so
			// the idle hand stays hidden.
			if (bPouring)
			{	dialogsManager.SendMessage ("hideDialogs");
				if (!bDragging)
				{
					bDragging = true;
					ShowHand (false);
				}
				Debug.Log ("Update pouring: " + goActualPouring.tag);
				// For example, with fMaxPouringTime at 3, a pour started at t = 10 s ends on the
				// first frame after t = 13 s.
				fPouringTime += Time.deltaTime;
				if (goProductInBowl && setSizeAndAlpha)
				{
					setSizeAndAlpha.SetSprite (fPouringTime, fMaxPouringTime);
				}
				if (particleSys)
				{
					if (!particleSys.emission.enabled)
					{

						var em = particleSys.emission;
						em.enabled = true;
					}
				}
				// Ending a pour stops the particles, tilts the product back, returns it to its
				// place and re-enables the product buttons that OnDropItem disabled.
				if (fPouringTime > fMaxPouringTime)
				{
					bPouring = false;

					if (particleSys)
					{
						if (particleSys.emission.enabled)
						{
							
							var em = particleSys.emission;
							em.enabled = false;
						}
					}
					goActualPouring.GetComponent<TweenRotation> ().enabled = true;
					goActualPouring.GetComponent<TweenRotation> ().PlayReverse ();

					goActualPouring.GetComponent<BringToPos> ().BringToTransPosition ();

					MyNGUITools.EnableButtonsInChildren (goProductsContainer.name, true);
					// Only these four products are poured; butter, eggs and fruits are marked done
					// in SpecialProductEnd.
					switch (goActualPouring.tag)
					{
						case "Sugar": bSugarIn = true; break;
						case "Milk": bMilkIn = true; break;
						case "Flour": bFlourIn = true; break;
						case "Salt": bSaltIn = true; break;
					}

					bDragging = false;
					bProductOver = false;
					fNoActionStartTime = Time.time;

					//jesli wszystkie skladniki sa w miseczce to przejscie w faze ubijania
					CheckMixerPhase ();
				}
			}

			// Idle hint: once 1.5 s pass with no drag and no hand showing, ShowHand picks the next
			// target.
			if (!bDragging && !bShowingHand)
			{
				float fDeltaTime = Time.time - fNoActionStartTime;
				if (fDeltaTime > 1.5f)
				{
					ShowHand (true);
				}
			}
		}
	}

	/// <summary>
	/// A drop restarts the idle timer and a pick-up hides the hint hand; bDragging tracks which one
	/// happened, so Update never shows the hand mid-drag.
	/// </summary>
	public void DragAndDropAction(bool bDrop)
	{
		bDragging = !bDrop;
		if (bDrop)
		{
			fNoActionStartTime = Time.time;
		}
		else
		{
			ShowHand (false);
		}
	}

	public void StartDragAction(string sTag)
	{
		// The tag is ignored; every drag start counts as a pick-up.
		DragAndDropAction (false);
	}

	public void EllipticalDragAction(bool bDrop)
	{
	}

	public void OnDropItem (GameObject goOriginalItem)
	{
		bEggOver = false;

		// Items whose parent is neither the drag root nor this object are ignored, so only items
		// released onto the bowl area get placed.
		if (goOriginalItem.transform.parent && goOriginalItem.transform.parent.name != "Drag and Drop Root" && goOriginalItem.transform.parent.name !=
		    transform.name)
			return;
		bProductOver = true;

		goProductInBowl = null;

		// Snaps each product to its pose over the bowl and records where the hint hand should
		// start.
		switch(goOriginalItem.tag)
		{
			case "Milk":
				goOriginalItem.transform.position = transButterPos.position;
				v3ProductOverPos = goOriginalItem.transform.position;
				goProductInBowl = goMilkInBowl;
				break;
			case "Sugar" :
				goOriginalItem.transform.position = transButterPos.position;
				v3ProductOverPos = goOriginalItem.transform.position;
				goProductInBowl = goSugarInBowl;
				break;
			// Butter is not poured. Its child checker, its colliders and a dynamic body are
			// switched on, and bButterIn is set only by SpecialProductEnd.
			case "Butter":
				goOriginalItem.transform.position = transButterPos.position;
				//ustawic swoje skrypty od przenoszenia
				goOriginalItem.GetComponentInChildren<ButterChecker> ().enabled = true;
				BoxCollider2D[] arrColls = goOriginalItem.GetComponentsInChildren<BoxCollider2D> ();
				for (int i = 0; i < arrColls.Length; i++)
				{
					arrColls [i].enabled = true;
				}
				goOriginalItem.GetComponentInChildren<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
				v3ProductOverPos = transButterPos.position;
				goProductInBowl = null;
				break;
			// Eggs are turned 90 degrees and flagged, so further down they get click handling
			// through EggOnClick.
			case "Egg1":
				goOriginalItem.transform.rotation = Quaternion.Euler (0, 0, 90);
				goOriginalItem.transform.position = transEgg1Pos.position;
				bEggOver = true;
				v3ProductOverPos = goOriginalItem.transform.position;
				break;
			case "Egg2":
				goOriginalItem.transform.rotation = Quaternion.Euler (0, 0, 90);
				goOriginalItem.transform.position = transEgg2Pos.position;
				bEggOver = true;
				v3ProductOverPos = goOriginalItem.transform.position;
				break;
			// The big fruits are reparented to the main camera, keeping their world position.
			// Their bodies become dynamic and their FruitYChecker components are enabled, so each
			// fruit is counted by FruitsChecker once it falls below its target height.
			case "Fruits":
				goOriginalItem.transform.position = transProductPos.position;
				v3ProductOverPos = transProductPos.position;
				goOriginalItem.GetComponent<FollowNguiObject>().UpdateFollowerPositon();
				goBigFruits.transform.SetParent (Camera.main.gameObject.transform, true);
				Rigidbody2D[] arrRigidbodies = goBigFruits.GetComponentsInChildren<Rigidbody2D> ();
				for (int i = 0; i < arrRigidbodies.Length; i++)
				{
					arrRigidbodies[i].bodyType = RigidbodyType2D.Dynamic;
				}
				FruitYChecker[] arrFruitYCheckers = goBigFruits.GetComponentsInChildren<FruitYChecker> ();
				for (int i = 0; i < arrFruitYCheckers.Length; i++)
				{
					arrFruitYCheckers[i].enabled = true;
				}
				goOriginalItem.GetComponent<RotateOnStartDrag> ().enabled = true;
				break;
			// Dropping the mixer starts its animation and circular drag, shows the dough and
			// starts the mixer sound if it is not already active. It then hides the separate bowl
			// contents and disables this object's box colliders, which CheckMixerPhase had
			// enabled.
			case "Mixer":
				goOriginalItem.transform.position = transMixerPos.position;
				v3ProductOverPos = transProductPos.position;
				bMixerOver = true;
				goMixer.GetComponent<UISpriteAnimation> ().enabled = true;
				goMixer.GetComponent<EllipticalDrag> ().enabled = true;
				spriteMakedCake.enabled = true;
				if(!mixerSound.activeSelf){
					mixerSound.SetActive (true);
					mixerSound.GetComponent<AudioSource> ().Play ();
				}
					
				ShowProductsInBowl (false);
				BoxCollider[] arrBoxColl = GetComponents<BoxCollider> ();
				for (int i = 0; i < arrBoxColl.Length; i++)
				{
					arrBoxColl[i].enabled = false;
				}

				break;
			case "Flour" :
				goOriginalItem.transform.position = transFlourPos.position;
				v3ProductOverPos = goOriginalItem.transform.position;
				goProductInBowl = goFlourInBowl;
				break;
			case "Salt" :
				goOriginalItem.transform.position = transFlourPos.position;
				v3ProductOverPos = goOriginalItem.transform.position;
				goProductInBowl = goSaltInBowl;
				break;
		}
		// Only poured products get a fill component; all others clear it, so Update never resizes
		// a sprite left from an earlier pour.
		if (goProductInBowl)
		{
			setSizeAndAlpha = goProductInBowl.GetComponent<SetSizeAndAlpha> ();
		}
		else
		{
			setSizeAndAlpha = null;
		}

		// The placed item can no longer be dragged; its box collider stays on for clicks and the
		// drag rotation.
		goOriginalItem.GetComponent<CupcakeDragDropItem>().enabled = false;
		goOriginalItem.GetComponent<BoxCollider>().enabled = true;

		// Eggs get their button and click handler, the mixer gets its button, and every other
		// product has its button turned off.
		if (bEggOver)
		{
			goOriginalItem.GetComponent<UIButton> ().enabled = true;
			goOriginalItem.GetComponent<EggOnClick> ().enabled = true;
		}
		else if (bMixerOver)
		{
			goOriginalItem.GetComponent<UIButton> ().enabled = true;
		}
		else
		{
			UIButton uiButton = goOriginalItem.GetComponent<UIButton> ();
			if (uiButton)
			{
				uiButton.enabled = false;
			}
		}
		RotateOnStartDrag rotateOnStartDrag = goOriginalItem.GetComponent<RotateOnStartDrag> ();
		if (rotateOnStartDrag)
		{
			rotateOnStartDrag.enabled = true;
		}
		// Product buttons stay disabled until the pour ends in Update or SpecialProductEnd runs,
		// so only one product is in play at a time.
		MyNGUITools.EnableButtonsInChildren (goProductsContainer.name, false);
	}

	public void DragRotationEnded(GameObject goProduct)
	{
		// For the mixer this finishes the cake; for any other product it starts a timed pour.
		if (goProduct.tag == "Mixer")
		{
			cakeState = CakeState.End;

			mixerSound.GetComponent<AudioSource> ().Pause (); //to set next sound
			mixerSound.SetActive (false);
			goMixer.GetComponent<UISpriteAnimation> ().enabled = false;
			goMixer.GetComponent<UISprite> ().spriteName = "cake_mikser_off";
			goMixer.GetComponent<UIButton> ().enabled = false;
			goMixer.GetComponent<BringToPos> ().BringToStartPos (1);
			spriteMakedCake.color = colorMakedCake;
			// The dough animation stops on a fixed final frame, and the sprite is recoloured with
			// the cake colour.
			spriteMakedCake.spriteName = "cake_ciasto_gotowe_09";
			spriteMakedCake.transform.GetComponent<UISpriteAnimation> ().enabled = false;

			// PerfectSound and Particle are found by child name; the sound object is activated,
			// played and deactivated within the same call.
			GameObject goPerfectSound = gameObject.transform.Find ("PerfectSound").gameObject;
			goPerfectSound.SetActive (true);
			goPerfectSound.GetComponent<UIPlaySound> ().Play ();
			goPerfectSound.SetActive (false);

			GameObject goParticle = gameObject.transform.Find ("Particle").gameObject;
			goParticle.SetActive (true);
			goParticle.GetComponent<ParticleSystem> ().Play ();
			goHand.SetActive (false);
			goNext.SetActive (true);
		}
		else
		{
			Debug.Log ("Rotation ended Cake Manager");
			// Any non-mixer product restarts the pour timer; its particles come from the product's
			// children.
			fPouringTime = 0;
			goActualPouring = goProduct;
			bPouring = true;

			particleSys = goProduct.GetComponentInChildren<ParticleSystem> ();
			// Flour particles take the cake colour at 0.85 alpha, set both as the material tint
			// and as the start colour.
			if (goProduct.tag == "Flour")
			{
				Color colorFlour = GameManager.Instance.GetCakeColor ();
				colorFlour.a = 0.85f;
				particleSys.GetComponent<ParticleSystemRenderer> ().material.SetColor ("_TintColor", colorFlour);
				particleSys.startColor = colorFlour;
			}

			// Butter cancels the pour straight away, so Update never times it.
			if (goProduct.tag == "Butter")
			{
				bPouring = false;
			}
			if (particleSys)
			{
				particleSys.Play ();
			}
		}
	}

	/// <summary>
	/// Completion path for eggs, butter and fruits: it marks the product done and shows its bowl
	/// visual, resets the hint state and checks whether mixing can start. An unknown tag still
	/// re-enables the buttons and resets the state.
	/// </summary>
	public void SpecialProductEnd(string sTag)
	{
		MyNGUITools.EnableButtonsInChildren (goProductsContainer.name, true);
		switch (sTag)
		{
			case "Egg1":
				bEgg1In = true;
				spriteEgg1InBowl.enabled = true;
				break;
			case "Egg2":
				bEgg2In = true;
				spriteEgg2InBowl.enabled = true;
				break;
			case "Butter":
				bButterIn = true;
				spriteButterInBowl.enabled = true;
				break;
			case "Fruits":
				bFruitsIn = true;
				goFruitsInBowl.SetActive (true);
				break;
		}
		bProductOver = false;
		bDragging = false;
		fNoActionStartTime = Time.time;
		ShowHand (false);
		CheckMixerPhase ();
	}

	void ShowHand(bool bShow)
	{
		bool bShowHand = true;

		Vector3 v3HandFrom = Vector3.zero, v3HandTo = Vector3.zero;
		// With a product over the bowl, the hand runs from that product to transHandTarget, or for
		// eggs from transProductPos to the egg. Otherwise it starts at the mixer in the Mixer
		// state, or else at the first missing product in the order butter, sugar, milk, flour,
		// salt, egg1, egg2, fruits.
		if (bShow)
		{
			GameObject goProduct = null;

			v3HandTo = transHandTarget.position;
			if (bProductOver)
			{
				if (bEggOver)
				{
					v3HandFrom = transProductPos.position;
					v3HandTo = v3ProductOverPos;
				}
				else
				{
					v3HandFrom = v3ProductOverPos;
				}
			}
			else
			{
				if (cakeState == CakeState.Mixer)
				{
					goProduct = goMixer;
				}
				else if(!bButterIn)
				{
					goProduct = GameObject.Find ("Butter");
				}
				else if(!bSugarIn)
				{
					goProduct = GameObject.Find ("Sugar");
				}
				else if(!bMilkIn)
				{
					goProduct = GameObject.Find ("Milk");
				}
				else if(!bFlourIn)
				{
					goProduct = GameObject.Find ("Flour");
				}
				else if(!bSaltIn)
				{
					goProduct = GameObject.Find ("Salt");
				}
				else if(!bEgg1In)
				{
					goProduct = GameObject.Find ("Egg1");
				}
				else if(!bEgg2In)
				{
					goProduct = GameObject.Find ("Egg2");
				}
				else if(bFruitsOnTheScreen && !bFruitsIn)
				{
					goProduct = GameObject.Find ("Fruits");
				}
				else
				{
					// Every product is in and mixing has not started, so no hand is shown.
					bShowHand = false;
				}

				// If GameObject.Find returns null, v3HandFrom stays at the world origin.
				if (bShowHand && goProduct)
				{
					v3HandFrom = goProduct.transform.position;
				}
			}

			bShowingHand = bShowHand;
			goHand.SetActive (bShowHand);

			if (bShowHand)
			{
				// While fruits are still pending, every hint, including the early products, is
				// shifted 0.15 units to the right.
				if (bFruitsOnTheScreen && !bFruitsIn)
				{
					goHand.transform.position = new Vector3 (v3HandFrom.x + 0.15f, v3HandFrom.y, v3HandFrom.z);
					// TweenPosition works in local space, so the world points are converted
					// through this object's transform.
					tweenPosition.from = gameObject.transform.InverseTransformPoint (new Vector3 (v3HandFrom.x + 0.15f, v3HandFrom.y, v3HandFrom.z));
					tweenPosition.to = gameObject.transform.InverseTransformPoint (new Vector3 (v3HandTo.x + 0.15f, v3HandTo.y, v3HandTo.z));
				}
				else
				{
					goHand.transform.position = v3HandFrom;
					tweenPosition.from = gameObject.transform.InverseTransformPoint (v3HandFrom);
					tweenPosition.to = gameObject.transform.InverseTransformPoint (v3HandTo);
				}
				tweenPosition.ResetToBeginning ();
				tweenPosition.enabled = true;
			}
		}
		else
		{
			bShowingHand = false;
			tweenPosition.enabled = false;
			goHand.SetActive (false);
		}
	}

	/// <summary>
	/// Runs after each completion. With all seven base products in, pending fruits send the fruits
	/// container back through BringToPos(2) and the pouring phase continues. Otherwise the mixer
	/// appears and this object's box colliders are re-enabled so the mixer can be dropped. The
	/// state check keeps this from running twice.
	/// </summary>
	void CheckMixerPhase()
	{
		if (cakeState != CakeState.Mixer && bButterIn && bSugarIn && bMilkIn && bFlourIn && bSaltIn && bEgg1In && bEgg2In)
		{
			if (bFruitsOnTheScreen && !bFruitsIn)
			{
				spriteFruits.transform.GetComponentInParent<BringToPos> ().BringToStartPos (2);
				return; // do not move to mixer
			}
			cakeState = CakeState.Mixer;
			goMixer.SetActive (true);
			BoxCollider[] arrBoxColl = GetComponents<BoxCollider> ();
			for (int i = 0; i < arrBoxColl.Length; i++)
			{
				arrBoxColl [i].enabled = true;
			}
		}
	}

	void DebugMixer()
	{
		bButterIn = true;
		bSugarIn = true;
		bMilkIn = true;
		bFruitsIn = true;
		bFlourIn = true;
		bSaltIn = true;
		bEgg1In = true;
		bEgg2In = true;

		GameObject.Find ("Butter").SetActive (false);
		GameObject.Find ("Sugar").SetActive (false);
		GameObject.Find ("Milk").SetActive (false);
		GameObject.Find ("Fruits").SetActive (false);
		GameObject.Find ("Flour").SetActive (false);
		GameObject.Find ("Salt").SetActive (false);
		GameObject.Find ("Egg1").SetActive (false);
		GameObject.Find ("Egg2").SetActive (false);

		CheckMixerPhase ();
	}

	/// <summary>
	/// Toggles every bowl-content visual together; it hides them at start and again when the mixed
	/// dough replaces them.
	/// </summary>
	void ShowProductsInBowl(bool bShow)
	{
		spriteButterInBowl.enabled = bShow;
		spriteEgg1InBowl.enabled = bShow;
		spriteEgg2InBowl.enabled = bShow;
		goFlourInBowl.GetComponent<UISprite>().enabled = bShow;
		goSugarInBowl.GetComponent<UISprite>().enabled = bShow;
		goSaltInBowl.GetComponent<UISprite>().enabled = bShow;
		goMilkInBowl.GetComponent<UISprite>().enabled = bShow;
		goFruitsInBowl.SetActive (bShow);
	}

	/// <summary>
	/// For a chosen type with value n, bowl sprites named FruitType1 get cake_fruit_na, other bowl
	/// sprites get cake_fruit_nb, and cake renderers take entry n-1 of the matching array. For n =
	/// 3 that gives cake_fruit_3a and index 2.
	/// </summary>
	void SetFruitsSprites (FruitsType fruitsType)
	{
		// With no fruit chosen, the existing sprites are left as they are.
		if (fruitsType != FruitsType.fruits_0_not_chosen)
		{
			//inBowl
			UISprite[] arrSprites = goFruitsInBowl.GetComponentsInChildren<UISprite> ();
			for (int i = 0; i < arrSprites.Length; i++)
			{
				string sFruitNumber = ((int)fruitsType).ToString ();
				string sVariant = arrSprites [i].gameObject.name == "FruitType1" ? "a" : "b";
				arrSprites [i].spriteName = "cake_fruit_" + sFruitNumber + sVariant;
			}

			//on cake
			SpriteRenderer[] arrFruitRenderers = goBigFruits.GetComponentsInChildren<SpriteRenderer> ();
			for (int i = 0; i < arrFruitRenderers.Length; i++)
			{
				int iFruitIndex = (int)fruitsType - 1;
				if (arrFruitRenderers [i].gameObject.name == "FruitType1")
				{
					arrFruitRenderers [i].sprite = arrSpritesFruits1 [iFruitIndex];
				}
				else
				{
					arrFruitRenderers [i].sprite = arrSpritesFruits2 [iFruitIndex];
				}
			}
		}
	}
}
