/*
 * Controls the cutting scene. At start it hides the Next button and shows only the fruit chosen in
 * GameManager. It shows the banner unless premium or no-ads is stored, and reports the scene name
 * to the Android activity. FruitCutting later calls SetKnifeState and SetEndPhase as cutting goes
 * on.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CuttingManager : MonoBehaviour
{
	public				GameObject					goNext;
	public				GameObject					goKnife;
	public				UISprite					spriteKnife1;
	public				UISprite					spriteKnife2;
	public				Transform					transKnife1StartPos;
	public				Transform					transKnife2StartPos;
	public				Transform[]					arrTransFruits = new Transform[8];
	public				GameObject					bannerItemView;

	// Use this for initialization
	void Start () 
	{
		goNext.SetActive (false);		
		FruitsType ft = GameManager.Instance.GetFruitsType ();
		initBannerItemView();
		// Fruit types are shifted down by one to index arrTransFruits, and 0 or below falls back
		// to index 0. For example, type 3 shows element 2.
		int iFruitType = (int)ft-1;
		if (iFruitType < 0)
		{
			iFruitType = 0;
		}

		arrTransFruits[iFruitType].gameObject.SetActive(true);

		// Calls gameFlowSendAnalytics on the current Android activity through JNI.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		jo.Call("gameFlowSendAnalytics", SceneManager.GetActiveScene().name);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void DragAndDropAction(bool bDrop)
	{
	}

	public void StartDragAction(string sTag)
	{
		// Starting a drag is treated as DragAndDropAction(false), which does nothing here.
		DragAndDropAction(false);
	}

	public void SetEndPhase()
	{
		goNext.SetActive (true);
	}

	public void SetKnifeState(bool bHorizontalKnife)
	{
		BoxCollider[] arrColliders = goKnife.GetComponentsInChildren<BoxCollider>();

		// Each collider's enabled flag is flipped, not set, so the knife's active colliders swap
		// on every call.
		foreach(BoxCollider collider in arrColliders)
		{
			collider.enabled = !collider.enabled;
		}

		spriteKnife1.enabled = !bHorizontalKnife;
		spriteKnife2.enabled = bHorizontalKnife;

		// BringToPos gets the start point that matches the knife orientation, so later returns go
		// to that knife's spot.
		BringToPos bringToPos = goKnife.GetComponent<BringToPos>();
		if (bHorizontalKnife)
		{
			bringToPos.SetStartPosition(transKnife2StartPos.position);
		}
		else
		{
			bringToPos.SetStartPosition(transKnife1StartPos.position);
		}
	}

	private void initBannerItemView()
	{
		bool isPremium = Preferences.GetBool(GameManager.PremiumKey);
		bool isRemoveAds = Preferences.GetBool(GameManager.NoAdsKey);

		if (!isPremium && !isRemoveAds)
		{
			bannerItemView.SetActive(true);
		}
	}

}
