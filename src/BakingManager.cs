/*
 * Runs a baking mini-game as a five-step state machine that Update advances every frame through
 * currentStep and stepFinished. Start tints the cakes and sets the cup sprites on both the
 * draggable tray and the in-oven tray from GameManager, caches the tween and collider components,
 * and sends the active scene name to the current Android activity. Step1 waits for the oven
 * animation to reach frame 3 and then enables dragging. A drop leads through OnDropItem to Step3,
 * which shows the tray in the oven and makes the on/off button clickable. While buttonOn is
 * active, Update forces STEP4 and runs the temperature indicator tween, whose x position decides
 * whether the cakes look baked or burned. Switching off then either ends in Step5 or returns to
 * STEP3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class BakingManager : MonoBehaviour {

    public enum EnumSteps
    {
        STEP1, STEP2, STEP3, STEP4,STEP5
    }

    public Transform transProductPos;
	private CupcakeDragDropItem cupcakeDragDropItem;
	public GameObject trayObject;
	public GameObject trayInOvenObject;

	public GameObject cupObject;

    public GameObject ovenLight;

	private UISpriteAnimationCustom animOven;
	public GameObject ovenObject;

	private TweenPosition tempIndicatorTween;
	public GameObject tempIndicator;

	public GameObject buttonOn;
	private BoxCollider onOffObjectBoxCollider;
	public GameObject onOffObject;

	private TweenPosition handTweenPosition;
	private TweenAlpha handTweenAlpha;
	private TweenScale handTweenScale;
	public GameObject handObject;

    public GameObject labelNotBacked;
    public GameObject labelBurned;
    public GameObject labelPerfect;

    public GameObject goNext;

    public Transform[] arrTransCups;

    float fNoActionStartTime;

    

	private TweenScale tweenScaleActual;

	private bool bDragging;

    private bool isDropped;

    private MeshRenderer handRenderer;

    /// <summary>
    /// currentStep moves from STEP1 to STEP2 in Step1, to STEP3 in OnDropItem, Update or Step4, to
    /// STEP4 in Update, and to STEP5 in Step4.
    /// </summary>
    private EnumSteps currentStep;
    /// <summary>
    /// Gates the one-shot steps STEP2, STEP3 and STEP5 so each body runs once per entry; every
    /// transition into one of them sets it false. It starts false, which lets Step2 run on its
    /// first entry.
    /// </summary>
    private bool stepFinished;

    private CakesEnum currentCake;

    private GameObject sound;
    private GameObject perfectSound;

    public GameObject bannerItemView;

    // Use this for initialization
    void Start () {
        initBannerItemView();
        isDropped = false;
        animOven = ovenObject.GetComponent<UISpriteAnimationCustom>();
        cupcakeDragDropItem = trayObject.GetComponent<CupcakeDragDropItem>();
		// Dragging stays off until Step1 sees oven frame 3.
		cupcakeDragDropItem.enabled =false;
        animOven.Pause();
		tempIndicatorTween = tempIndicator.GetComponent<TweenPosition>();
		tempIndicatorTween.enabled = false;
		onOffObjectBoxCollider = onOffObject.GetComponent<BoxCollider>();
		// The on/off button only becomes clickable in Step3, after the tray is in the oven.
		onOffObjectBoxCollider.enabled = false;

		handTweenPosition = handObject.GetComponent<TweenPosition> ();
		handTweenAlpha = handObject.GetComponent<TweenAlpha> ();
		handTweenScale = handObject.GetComponent<TweenScale> ();
		handRenderer = handObject.GetComponent<MeshRenderer>();

        currentStep = EnumSteps.STEP1;
        currentCake = GameManager.Instance.GetCakeType();
        Color cakeColor = GameManager.Instance.GetCakeColor();
        // Both trays need children "Cup0" to "Cup3", each with a "Cake" child; Transform.Find
        // returns null for a missing one, and the chained .gameObject then throws.
        for (int i = 0; i < 4; i++)
        {
            string sCupSprite = GameManager.Instance.GetCupSprite(i);
            cupObject = trayObject.transform.Find("Cup"+i).gameObject;
            Transform cakeObject = cupObject.transform.Find("Cake");
            cakeObject.gameObject.GetComponent<UISprite>().color = cakeColor;
            // A null sprite name keeps whatever cup sprite the scene already has.
            if (sCupSprite != null)
            {
                cupObject.GetComponent<UISprite>().spriteName = sCupSprite;
            }
            cupObject = trayInOvenObject.transform.Find("Cup" + i).gameObject;
            cakeObject = cupObject.transform.Find("Cake");
            cakeObject.gameObject.GetComponent<UISprite>().color = cakeColor;
            if (sCupSprite != null)
            {
                cupObject.GetComponent<UISprite>().spriteName = sCupSprite;
            }
        }

        sound = gameObject.transform.Find("BakingSound").gameObject;
        perfectSound = gameObject.transform.Find("PerfectSound").gameObject;

        // Calls the Java method gameFlowSendAnalytics on the current activity, passing the active
        // scene name.
        AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call( "gameFlowSendAnalytics", SceneManager.GetActiveScene().name);
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // STEP1 and STEP4 are polled every frame; the other steps run once because stepFinished
        // becomes true right after them.
        switch (currentStep)
        {
            case EnumSteps.STEP1: Step1(); break;
            case EnumSteps.STEP2: if (!stepFinished) Step2(); stepFinished = true; break;
            case EnumSteps.STEP3: if (!stepFinished) Step3(); stepFinished = true; break;
            case EnumSteps.STEP4: Step4(); break;
            case EnumSteps.STEP5: if (!stepFinished) Step5(); stepFinished = true; break;
        }

        // Holds the oven animation on frame 7 whenever it gets there, for example after Step3
        // plays it.
        if (animOven.frameIndex == 7)
        {
            animOven.Pause();
        }

        // An active buttonOn means the oven is on. This forces STEP4 from any step, resetting
        // stepFinished only on an actual change, and lets the indicator move.
        if (buttonOn.activeSelf)
        {
            if (!EnumSteps.STEP4.Equals(currentStep))
            {
                currentStep = EnumSteps.STEP4;
                stepFinished = false;
            }
            tempIndicatorTween.enabled = true;
        }
        else
        {
            tempIndicatorTween.enabled = false;
        }

        if (tempIndicatorTween.enabled)
        {
            string sSpriteName = GameManager.Instance.GetCupSprite(0);
            cupObject = trayInOvenObject.transform.Find("Cup0").gameObject;
            Transform cakeObject = cupObject.transform.Find("Cake");
            // Green and not red means x + 85 is in (40, 90]. For example, x = -20 gives 65, and
            // every cake gets the sprite named after the current CakesEnum value.
            if (isIndicatorGreen() && !isIndicatorRed())
            { 
                for (int i = 0; i < 4; i++)
                {
                    sSpriteName = GameManager.Instance.GetCupSprite(i);
                    cupObject = trayInOvenObject.transform.Find("Cup" + i).gameObject;
                    cakeObject = cupObject.transform.Find("Cake");
                    cakeObject.gameObject.GetComponent<UISprite>().spriteName = Enum.GetName(typeof(CakesEnum), currentCake);
                }
            }
            else if(isIndicatorRed())
            {
                // Only Cup0's sprite is checked, so all four are rewritten once rather than every
                // frame.
                if (!cakeObject.gameObject.GetComponent<UISprite>().spriteName.Equals("muffin_spalony"))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        sSpriteName = GameManager.Instance.GetCupSprite(i);
                        cupObject = trayInOvenObject.transform.Find("Cup" + i).gameObject;
                        cakeObject = cupObject.transform.Find("Cake");
                        cakeObject.gameObject.GetComponent<UISprite>().spriteName = "muffin_spalony";
                    }
                }
                // At x + 85 ≥ 130 (x ≥ 45) the oven switches itself off. Setting buttonOn inactive
                // stops Update from forcing STEP4 again. STEP3 with stepFinished false reruns
                // Step3 on the next frame, which resets the indicator for another try.
                if (tempIndicatorTween.value.x + 85f >= 130f)
                {
                    currentStep = EnumSteps.STEP3;
                    // Rewinds the fade so the burned label animates again on each burn.
                    labelBurned.GetComponent<TweenAlpha>().ResetToBeginning();
                    labelBurned.SetActive(true);
                    if (handObject.activeSelf)
                    {
                        handObject.SetActive(false);
                    }
                    ovenLight.SetActive(false);
                    buttonOn.SetActive(false);
                    sound.GetComponent<AudioSource>().Pause();
                    sound.SetActive(false);
                    GameObject buttonObject = onOffObject.transform.Find("ButtonOff").gameObject;
                    buttonObject.SetActive(true);
                    stepFinished = false;
                }
            }
        }

    }

	void StartStopButtonTweener(TweenScale tweenScale, bool bStart)
	{
	}



    public void OnDropItem(GameObject goOriginalItem)
    {
        // Any drop leads to STEP3; the dropped item itself is not used.
        currentStep = EnumSteps.STEP3;
        stepFinished = false;
    }
    public void DragAndDropAction(bool bDrop)
    {
        // Only acts in STEP2. Every call rewinds the hand fade, and only a drop (bDrop true) plays
        // it forward again.
        if (EnumSteps.STEP2.Equals(currentStep))
        {
            handTweenAlpha.ResetToBeginning();

            if (bDrop)
            {
                handTweenAlpha.PlayForward();
            }
        }
    }

    public void Step1()
    {
        // isDropped, set in Step3, keeps frame 3 from moving the game back to the drag step after
        // the tray is in the oven.
        if (animOven.frameIndex == 3 && !isDropped)
        {
            currentStep = EnumSteps.STEP2;
            animOven.Pause();
            cupcakeDragDropItem.enabled = true;
        }
    }

    public void Step2()
    {
        handObject.SetActive(true);
        // The hand starts fully transparent so handTweenAlpha can fade it in over the tray.
        handObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        handTweenPosition.transform.position = trayObject.transform.position;
        handTweenPosition.enabled = true;
        handTweenPosition.PlayForward();
        handTweenAlpha.PlayForward();
    }

    public void Step3()
    {
        // Rewinds the indicator so every bake, first or after a burn, starts from the tween's
        // beginning.
        tempIndicatorTween.enabled = false;
        tempIndicatorTween.ResetToBeginning();
        handTweenPosition.enabled = false;
        handObject.SetActive(true);
        handObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        // Moves the hint hand onto the on/off button and delays its fade-in by 2 seconds.
        handTweenPosition.transform.position = onOffObject.transform.position;
        handTweenAlpha.delay = 2f;
		handTweenAlpha.PlayForward();
		handTweenScale.delay = 2f;


		trayInOvenObject.SetActive (true);
        isDropped = true;
        // Resumes the oven animation, which Update then pauses at frame 7.
        animOven.Play();
        onOffObjectBoxCollider.enabled = true;
    }

    /// <summary>
    /// Polled every frame in STEP4. With the oven off, the indicator gives the result: yellow shows
    /// the not-baked hint, green finishes into STEP5, and red returns to STEP3. With it on, it
    /// keeps the sound, light and hint in step with the indicator.
    /// </summary>
    public void Step4()
    {
        if (!buttonOn.activeSelf)
        {
            sound.GetComponent<AudioSource>().Pause();
            sound.SetActive(false);
            ovenLight.SetActive(false);
            // Yellow means x + 85 < 40; for example, x = -60 gives 25.
            if (isIndicatorYellow())
            {
                // The hand's active state works as a once-only flag, so the label and hint are set
                // up once rather than every frame.
                if (!handObject.activeSelf)
                {
                    labelNotBacked.SetActive(true);
                    handObject.SetActive(true);
                    handObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
                    handTweenPosition.transform.position = onOffObject.transform.position;
                    handTweenAlpha.delay = 2f;
                    handTweenAlpha.PlayForward();
					handTweenScale.delay = 2f;
                }
            }
            else if (isIndicatorGreen() && !isIndicatorRed())
            {
                onOffObjectBoxCollider.enabled = false;
                labelNotBacked.SetActive(false);
                labelPerfect.SetActive(true);
                if (perfectSound != null)
                {
                    perfectSound.SetActive(true);
                    // The sound object is activated only for the Play call and deactivated right
                    // after it.
                    perfectSound.GetComponent<UIPlaySound>().Play();
                    perfectSound.SetActive(false);
                }
                    if (handObject.activeSelf)
                {
                    handObject.SetActive(false);
                }
                currentStep = EnumSteps.STEP5;
                stepFinished = false;
            }
            else if (isIndicatorRed())
            {
                onOffObjectBoxCollider.enabled = false;
                labelBurned.SetActive(true);
                if (handObject.activeSelf)
                {
                    handObject.SetActive(false);
                }
                // Back to STEP3 with stepFinished false, so Step3 resets the indicator.
                // labelBurned stays visible until the oven is switched on again.
                currentStep = EnumSteps.STEP3;
                stepFinished = false;
            }
        }
        else
        {
            // The baking sound starts only on the first frame that finds it inactive.
            if (!sound.activeSelf)
            {
                sound.SetActive(true);
                sound.GetComponent<AudioSource>().Play();
            }
            if (labelNotBacked.activeSelf)
            {
                labelNotBacked.SetActive(false);
            }
            // Switching on again after a burn hides the label. If Cup0 shows "muffin_spalony", all
            // four cakes get "filling_ciasto_09" and the cake color back.
            if (labelBurned.activeSelf)
            {
                labelBurned.SetActive(false);
                Color cakeColor = GameManager.Instance.GetCakeColor();
                string sSpriteName = GameManager.Instance.GetCupSprite(0);
                cupObject = trayInOvenObject.transform.Find("Cup0").gameObject;
                Transform cakeObject = cupObject.transform.Find("Cake");

                if (cakeObject.gameObject.GetComponent<UISprite>().spriteName.Equals("muffin_spalony"))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        sSpriteName = GameManager.Instance.GetCupSprite(i);
                        cupObject = trayInOvenObject.transform.Find("Cup" + i).gameObject;
                        cakeObject = cupObject.transform.Find("Cake");
                        cakeObject.gameObject.GetComponent<UISprite>().spriteName = "filling_ciasto_09";
                        cakeObject.gameObject.GetComponent<UISprite>().color = cakeColor;
                    }
                }
            }
            ovenLight.SetActive(true);
            // While the indicator is yellow the hint stays hidden. Once it leaves yellow, the hand
            // reappears on the button after a 0.3-second delay.
            if (isIndicatorYellow())
            {
                if (handObject.activeSelf)
                {
                    handObject.SetActive(false);
                }
            }
            else if (!handObject.activeSelf)
            {
                handObject.SetActive(true);
                handObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
                handTweenPosition.transform.position = onOffObject.transform.position;
                handTweenAlpha.delay = 0.3f;
                handTweenAlpha.PlayForward();
                handTweenScale.delay = 0.3f;
            }
        }
    }
    public void Step5()
    {
        // Final step: stops and rewinds the indicator so Update's color checks stop, silences the
        // oven, and shows goNext.
        tempIndicatorTween.enabled = false;
        tempIndicatorTween.ResetToBeginning();
        goNext.SetActive(true);
        sound.GetComponent<AudioSource>().Stop();
        sound.SetActive(false);
    }

    private bool isIndicatorYellow()
    {
        // The three checks compare x + 85 against fixed bounds. For example, x = 0 gives 85, which
        // is green but not red; x = 10 gives 95, which is both green and red.
        return tempIndicatorTween.value.x + 85f < 40f;
    }
    private bool isIndicatorGreen()
    {
        return tempIndicatorTween.value.x + 85f > 40f;
    }
    /// <summary>
    /// Red implies green, so callers test red first or exclude it.
    /// </summary>
    private bool isIndicatorRed()
    {
        return tempIndicatorTween.value.x + 85f > 90f;
    }

    private void initBannerItemView()
    {
        bool isPremium = Preferences.GetBool(GameManager.PremiumKey);
        bool isNoAds = Preferences.GetBool(GameManager.NoAdsKey);

        // The banner is shown only when neither the premium flag nor the no-ads flag is set;
        // otherwise it keeps its scene state.
        if (!isPremium && !isNoAds)
        {
            bannerItemView.SetActive(true);
        }
    }
}
