/*
 * Runs the shopping step, where flour, five products and fruits are dragged into the basket. Drops
 * arrive through OnDropItem, which clones the item at the basket, shows its line sprite and
 * disables its grid button. The Next button appears once flour and all five product lines are
 * shown. DragAndDropAction and MoveScrollViewClick report drags and scrolling; both clear any hint
 * and restart the idle timer. Update starts a pulsing hint on the first missing item after three
 * idle seconds and steers the hand pointer toward that item, or toward the scroll arrow that would
 * bring it into view.
 */
using UnityEngine;

public class BasketManager : MonoBehaviour
{
	public Transform transProductPos;
	public GameObject goFlourGrid;
	public GameObject goProductsGrid;
	public GameObject goFruitsGrid;
	public HandManager handManager;
	public UISprite spriteLineFlour;
	public UISprite spriteLineEggs;
	public UISprite spriteLineMilk;
	public UISprite spriteLineButter;
	public UISprite spriteLineSugar;
	public UISprite spriteLineSalt;
    public TweenScale tweenScaleFlour;
    public TweenScale tweenScaleEggs;
    public TweenScale tweenScaleMilk;
    public TweenScale tweenScaleButter;
    public TweenScale tweenScaleSugar;
    public TweenScale tweenScaleSalt;
    public UISprite spriteLineFruits;
	public GameObject goNext;
    public TweenScale tweenScaleFlourButtonLeft;
    public TweenScale tweenScaleFlourButtonRight;
    public TweenScale tweenScaleProductsButtonLeft;
    public TweenScale tweenScaleProductsButtonRight;
	public BoxCollider boxColliderFlourGrid;
	public BoxCollider boxColliderProductsGrid;
	public BoxCollider boxColliderFruitsGrid;
	/// <summary>
	/// Clone of the flour currently in the basket; a new flour drop destroys it, so only one flour
	/// is kept.
	/// </summary>
	private GameObject goFlour;
	private GameObject goFruits;
	private bool[] arrbProducts;
	/// <summary>
	/// Time of the last user action; the idle hint starts once more than three seconds have passed
	/// since then.
	/// </summary>
	private float fNoActionStartTime;
    /// <summary>
    /// Tween of the item currently pulsing as a hint. Null means no hint is running, and Update
    /// needs that before it starts a new one.
    /// </summary>
    private TweenScale tweenScaleActual;
	private bool bDragging;
	private UIPanel panelFlour;
	private UIPanel panelProducts;
	private DataController dataController;

    public GameObject unlockDialog;
    public GameObject backAndroid;
    public GameObject bannerItemView;
    private CCAdsManager adsManager;

	// Use this for initialization
	void Start ()
	{
		Input.simulateMouseWithTouches = true;
		arrbProducts = new bool[5];
		// All lines start hidden and each is shown when its item is dropped; the hint order and
		// the Next check read these enabled flags as progress.
		spriteLineFlour.enabled = false;
		spriteLineEggs.enabled = false;
		spriteLineMilk.enabled = false;
		spriteLineButter.enabled = false;
		spriteLineSugar.enabled = false;
		spriteLineSalt.enabled = false;
		spriteLineFruits.enabled = false;
		goNext.SetActive (false);
		fNoActionStartTime = Time.time;
        tweenScaleActual = null;
        bDragging = false;
        panelFlour = goFlourGrid.GetComponentInParent<UIPanel> ();
        panelProducts = goProductsGrid.GetComponentInParent<UIPanel> ();
        // No fruit counts as chosen until one is dropped.
        GameManager.Instance.SetFruitsType (FruitsType.fruits_0_not_chosen);
        handManager.fCheckingTimeMax = 0;
		dataController = GameObject.FindGameObjectWithTag("data_controller").GetComponent<DataController>();
        bool bPremium = Preferences.GetBool(GameManager.PremiumKey);
        bool bNoAds = Preferences.GetBool(GameManager.NoAdsKey);
        bool bFlourUnlocked = Preferences.GetBool(GameManager.FloursUnlocked);
        // With premium or unlocked flours, every flour button is unlocked. Otherwise a button is
        // unlocked only when the data controller reports its sprite name as not locked in this
        // scene, and the rest keep their preset lock state.
        if (bPremium || bFlourUnlocked) {
            // All FLOURS are enabled
            foreach (Transform child in goFlourGrid.transform) {
                if (child.gameObject.GetComponent<UIButtonCustom> () != null) {
                    child.gameObject.GetComponent<UIButtonCustom> ().isLocked = false;
                }
            }
        } else {
            // Some flour are disabled
            foreach (Transform child in goFlourGrid.transform) {
                string name = child.GetComponentInChildren<UISprite> ().spriteName;
                UnityEngine.SceneManagement.Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
                if(!dataController.checkIsLocked(scene.name, name)){
                    child.gameObject.GetComponent<UIButtonCustom> ().isLocked = false;
                }
            }
        }
        // The banner is shown only when the player has neither premium nor the no-ads option.
        if (!bPremium && !bNoAds) {
            adsManager = GameObject.FindGameObjectWithTag("cc_ads_manager").GetComponent<CCAdsManager>();
            adsManager.ShowBannerAd(this.gameObject);
            bannerItemView.SetActive(true);
        }
		// Analitics GameFlow
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		currActivity.Call("gameFlowSendAnalytics",UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

    // Update is called once per frame
    void Update ()
    {
        // While the unlock dialog is open, the grid colliders are off so the grids can't be
        // scrolled or dragged beneath it. The idle timer also keeps restarting, so no hint starts
        // until the dialog closes.
        if (unlockDialog.activeSelf) {
            if (boxColliderFlourGrid.enabled) {
                boxColliderFlourGrid.enabled = false;
            }
            if (boxColliderProductsGrid.enabled) {
                boxColliderProductsGrid.enabled = false;
            }
            if (boxColliderFruitsGrid.enabled) {
                boxColliderFruitsGrid.enabled = false;
            }
            fNoActionStartTime = Time.time;
        } else {
            if (!boxColliderFlourGrid.enabled) {
                boxColliderFlourGrid.enabled = true;
            }
            if (!boxColliderProductsGrid.enabled) {
                boxColliderProductsGrid.enabled = true;
            }
            if (!boxColliderFruitsGrid.enabled) {
                boxColliderFruitsGrid.enabled = true;
            }
        }
		// A new hint may start only when Next is hidden, no hint is active and nothing is being
		// dragged.
		if (!goNext.activeSelf && tweenScaleActual == null && !bDragging) {
			// Na poczatek wystarczy sprawdzic czy tu nic sie nie dzieje
			float fElapsed = Time.time - fNoActionStartTime;
			// Hints go in the order flour, eggs, milk, butter, sugar, salt, picking the first one
			// whose line is hidden; fruits are never hinted. Example: with flour and eggs placed,
			// the milk tween starts. If all six are placed, nothing is chosen and tweenScaleActual
			// stays null.
			if (fElapsed > 3) {
				if (!spriteLineFlour.enabled) {
					tweenScaleActual = tweenScaleFlour;
				} else if (!spriteLineEggs.enabled) {
					tweenScaleActual = tweenScaleEggs;
				} else if (!spriteLineMilk.enabled) {
					tweenScaleActual = tweenScaleMilk;
				} else if (!spriteLineButter.enabled) {
					tweenScaleActual = tweenScaleButter;
				} else if (!spriteLineSugar.enabled) {
					tweenScaleActual = tweenScaleSugar;
				} else if (!spriteLineSalt.enabled) {
					tweenScaleActual = tweenScaleSalt;
				}
                if (tweenScaleActual != null) {
                    tweenScaleActual.enabled = true;
                }
			}
        } else if (tweenScaleActual != null) {
            // szukamy w jakim jest miejscu mozliwy do przeciagniecia element
            if (tweenScaleFlour.enabled && !spriteLineFlour.enabled) {
                bool bItemVisible = panelFlour.IsVisible(tweenScaleFlour.transform.position);
                bool bItemLocked = false;
                // When the hinted flour is off screen, the first visible child becomes the new
                // target; if that child is locked, the search goes on. Every other child's tween
                // is reset to scale 1 and stopped so only one item pulses, and each switch
                // restarts the idle timer.
                foreach (Transform child in goFlourGrid.transform) {
                    if (panelFlour.IsVisible(child.transform.position) && !bItemVisible) {
                        fNoActionStartTime = Time.time;
                        bItemVisible = panelFlour.IsVisible(child.transform.position);
                        if (bItemVisible) {
                            if (child.gameObject.GetComponent<UIButtonCustom>() != null) {
                                bItemLocked = child.gameObject.GetComponent<UIButtonCustom> ().isLocked;
                                bItemVisible = !bItemLocked;
                                if (bItemVisible) {
                                    tweenScaleFlour = child.transform.Find ("Sprite").gameObject.GetComponent<TweenScale> ();
                                    tweenScaleFlour.enabled = true;
                                    tweenScaleActual = tweenScaleFlour;
                                }
                            } else {
                                bItemLocked = false;
                                bItemVisible = true;
                                tweenScaleFlour = child.transform.Find ("Sprite").gameObject.GetComponent<TweenScale> ();
                                tweenScaleFlour.enabled = true;
                                tweenScaleActual = tweenScaleFlour;
                            }
                        }
                    } else {
                        TweenScale tweenScale = child.transform.Find ("Sprite").gameObject.GetComponent<TweenScale> ();
                        if (tweenScale != tweenScaleFlour) {
                            tweenScale.value = new Vector3(1,1,1);
                            tweenScale.enabled = false;
                        }
                    }
                }
                // If the target is visible, the hand moves from the item to the basket. If it lies
                // right of the grid parent's centre and isn't locked, the right arrow pulses with
                // a mirrored hand. Otherwise the left arrow pulses.
                if (bItemVisible) {
                    StartStopButtonTweener(tweenScaleFlourButtonLeft, false);
                    StartStopButtonTweener(tweenScaleFlourButtonRight, false);
                    SetHandManager(false, tweenScaleActual.transform.position, transProductPos.position);
                } else if (tweenScaleFlour.transform.position.x > goFlourGrid.transform.parent.transform.position.x && !bItemLocked) {
                    StartStopButtonTweener(tweenScaleFlourButtonLeft, false);
                    StartStopButtonTweener(tweenScaleFlourButtonRight, true);
                    SetHandManager(true, tweenScaleFlourButtonRight.transform.position, tweenScaleFlourButtonRight.transform.position);
                } else {
                    StartStopButtonTweener(tweenScaleFlourButtonLeft, true);
                    StartStopButtonTweener(tweenScaleFlourButtonRight, false);
                    SetHandManager(false, tweenScaleFlourButtonLeft.transform.position, tweenScaleFlourButtonLeft.transform.position);
                }
            } else {
                // All products share one grid. The hand goes to the basket when the target is
                // visible and pulsing; otherwise it goes to whichever arrow is nearer the target
                // in x.
                bool bItemVisible = panelProducts.IsVisible(tweenScaleActual.transform.position);
                Debug.Log("Product visible " + tweenScaleActual.transform.parent.name + " " + bItemVisible);
                if (bItemVisible && tweenScaleActual.enabled) {
                    StartStopButtonTweener(tweenScaleProductsButtonLeft, false);
                    StartStopButtonTweener(tweenScaleProductsButtonRight, false);
                    Debug.Log("Product visible: bItemVisible");
                    SetHandManager(false, tweenScaleActual.transform.position, transProductPos.position);
                } else if (Mathf.Abs(tweenScaleActual.transform.position.x - tweenScaleProductsButtonRight.transform.position.x) < Mathf.Abs(tweenScaleActual.transform.position.x - tweenScaleProductsButtonLeft.transform.position.x)) {
                    StartStopButtonTweener(tweenScaleProductsButtonLeft, false);
                    StartStopButtonTweener(tweenScaleProductsButtonRight, true);
                    SetHandManager(true, tweenScaleProductsButtonRight.transform.position, tweenScaleProductsButtonRight.transform.position);
                } else {
                    StartStopButtonTweener(tweenScaleProductsButtonLeft, true);
                    StartStopButtonTweener(tweenScaleProductsButtonRight, false);
                    SetHandManager(false, tweenScaleProductsButtonLeft.transform.position, tweenScaleProductsButtonLeft.transform.position);
                }
            }
        }
        // On handheld devices, a touch that starts on any grid collider counts as scrolling and
        // cancels the hint. When several grid colliders are hit, MoveScrollViewClick runs once per
        // hit.
        if (SystemInfo.deviceType == DeviceType.Handheld) {
            for (int i = 0; i < Input.touchCount; ++i) {
                if (Input.GetTouch (i).phase == TouchPhase.Began) {
                    // Construct a ray from the current touch coordinates
                    Ray ray = UICamera.mainCamera.ScreenPointToRay (Input.GetTouch (i).position);
                    RaycastHit hit;
                    if (Physics.Raycast (ray, out hit)) {
                        RaycastHit[] hits;
                        hits = Physics.RaycastAll (ray);
                        foreach (RaycastHit hitItem in hits) {
                            if (hitItem.collider == boxColliderFlourGrid || hitItem.collider == boxColliderProductsGrid || hitItem.collider == boxColliderFruitsGrid) {
                                MoveScrollViewClick ();
                            }
                        }
                    }
                }
            }
        }
	}

    /// <summary>
    /// Starts the hand animation only when it isn't already running, so calls made every frame
    /// don't restart it. Flip mirrors the sprite and moves both points 0.2 left. A path with
    /// distinct ends, such as a drag to the basket, resets and disables the fade tween; equal ends,
    /// used for arrows, leave that tween as it is.
    /// </summary>
    void SetHandManager(bool flip, Vector3 v3From, Vector3 v3To)
    {
        if (!handManager.IsChecking())
        {
            GameObject goHand = handManager.transform.Find("Hand").gameObject;
            goHand.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
            if (flip) {
                goHand.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
                v3From = new Vector3(v3From.x-0.2f, v3From.y);
                v3To = new Vector3(v3To.x-0.2f, v3To.y);
            }
            if (v3From != v3To) {
                goHand.GetComponent<TweenAlpha> ().ResetToBeginning ();
                goHand.GetComponent<TweenAlpha> ().enabled = false;
            }
            handManager.SetFromAndTo(v3From, v3To);
            handManager.StartChecking();
        }
    }

    /// <summary>
    /// Stopping also sets the scale back to 1, so the button doesn't freeze mid-pulse; starting a
    /// tween that is already running leaves it untouched.
    /// </summary>
    void StartStopButtonTweener(TweenScale tweenScale, bool bStart) {
        if (bStart) {
            if (!tweenScale.enabled) {
                tweenScale.enabled = true;
            }
        } else {
            if (tweenScale.enabled) {
                tweenScale.value = new Vector3(1,1,1);
                tweenScale.enabled = false;
            }
        }
    }

	public void BusketUpdated()
	{

	}

    /// <summary>
    /// Called when a grid is scrolled. It clears the hint and the arrow pulses, restarts the idle
    /// timer and stops the hand, so the next hint is chosen from the new scroll position three
    /// seconds later.
    /// </summary>
    public void MoveScrollViewClick() {
        Debug.Log("MoveScrollViewClick true");
        if (tweenScaleActual != null) {
            tweenScaleActual.value = new Vector3(1,1,1);
            tweenScaleActual.enabled = false;
            tweenScaleActual = null;
        }
        StartStopButtonTweener(tweenScaleFlourButtonLeft, false);
        StartStopButtonTweener(tweenScaleFlourButtonRight, false);
        StartStopButtonTweener(tweenScaleProductsButtonLeft, false);
        StartStopButtonTweener(tweenScaleProductsButtonRight, false);
        StartStopButtonTweener(tweenScaleProductsButtonLeft, false);
        StartStopButtonTweener(tweenScaleProductsButtonRight, false);
        fNoActionStartTime = Time.time;
        handManager.StopChecking ();
    }

	/// <summary>
	/// Handles an item released on the basket. Items whose parent is anything other than the drag
	/// root are ignored, while an item with no parent is processed.
	/// </summary>
	public void OnDropItem(GameObject goOriginalItem)
	{
		bool bFlour = false;
		bool bFruits = false;
		bool bProduct = false;
		if (goOriginalItem.transform.parent) {
			if (goOriginalItem.transform.parent.name != "Drag and Drop Root") {
				// We are fliping back to original grid in BasketManager.cs
				return;
			}
		}
		GameObject goParticle = gameObject.transform.Find ("Particle").gameObject;
		GameObject goSound = gameObject.transform.Find ("Sound").gameObject;
		goParticle.SetActive(true);
		goSound.SetActive(true);
		goParticle.GetComponent<ParticleSystem> ().Play ();
        goSound.GetComponent<UIPlaySound>().Play();
		// The dropped object is copied under the basket at the product position, and the copy's
		// collider is disabled so it can't be dragged again.
		GameObject goClone = NGUITools.AddChild (this.gameObject, goOriginalItem);
		goClone.transform.localScale = this.gameObject.transform.localScale;
		goClone.transform.position = transProductPos.position;
		goClone.GetComponent<BoxCollider>().enabled = false;
		// The item number comes from the name after its first four characters, cut at any bracket:
		// "Item3(Clone)" gives "3(Clone)", then 3. A name that doesn't parse leaves 0.
		string sName = goClone.name;
		string sNumber = sName.Substring(4);
		int iIndex = sNumber.IndexOf("(");
		if (iIndex > -1) {
			sNumber = sNumber.Substring(0,iIndex);
		}
		int iNumber = 0;
		int.TryParse(sNumber, out iNumber);
		GameObject goGrid = null;
		// The tag decides the category. Flour passes its number to the game manager, products set
		// their flag, and fruits cast the number to FruitsType. Any other tag leaves goGrid null
		// and skips the grid update below.
		switch (goClone.tag) {
		case "Flour":
			bFlour = true;
			GameManager.Instance.SetFlourType(iNumber);
			goGrid = goFlourGrid;
			break;
		case "Product":
			bProduct = true;
			arrbProducts[iNumber-1] = true;
			goGrid = goProductsGrid;
			break;
		case "Fruits":
			FruitsType fruitType = (FruitsType)iNumber;
			GameManager.Instance.SetFruitsType(fruitType);
			bFruits = true;
			goGrid = goFruitsGrid;
			break;
		default:
			break;
		}
		string sPrevName = string.Empty;
		if (bFlour) {
			// Only one flour stays in the basket: the old copy is destroyed and its name is kept
			// so its grid button can be enabled again.
			if (goFlour) {
				sPrevName = goFlour.name;
				NGUITools.DestroyImmediate (goFlour);
			}
			goFlour = goClone;
            if(!spriteLineFlour.enabled){
			    spriteLineFlour.enabled = true;
            }
            foreach (Transform child in goFlourGrid.transform) {
                GameObject goSprite = child.Find ("Sprite").gameObject;
                TweenScale tweenScale = goSprite.GetComponent<TweenScale>();
                tweenScale.enabled = false;
            }
		} else if (bProduct) {
			// Item numbers 1 to 5 map to the eggs, milk, butter, sugar and salt lines.
			switch(iNumber-1) {
			case 0:
				if(!spriteLineEggs.enabled){
					spriteLineEggs.enabled = true;
                }
				break;
			case 1:
				if(!spriteLineMilk.enabled){
					spriteLineMilk.enabled = true;
                }
				break;
			case 2:
				if(!spriteLineButter.enabled){
					spriteLineButter.enabled = true;
                }
				break;
			case 3:
				if(!spriteLineSugar.enabled){
					spriteLineSugar.enabled = true;
                }
				break;
			case 4:
				if(!spriteLineSalt.enabled){
					spriteLineSalt.enabled = true;
                }
				break;
			default:
				break;
			}
		} else if (bFruits) {
			// Fruits follow the flour rule: one choice at a time, with the old copy destroyed.
			if (goFruits) {
				sPrevName = goFruits.name;
				NGUITools.DestroyImmediate (goFruits);
			}
			goFruits = goClone;
			if (!spriteLineFruits.enabled) {
				spriteLineFruits.enabled = true;
			}
		}
		if(goGrid){
			string sProduct = "Item" + iNumber.ToString();
			Transform tranProduct = goGrid.transform.Find(sProduct);
			// validacja czy juz cos zostalo przeciagniete i jezeli tak to gridzie z produktem jego button ma wlaczony
			if (sPrevName.Length > 0) {
				iIndex = sPrevName.IndexOf("(");
				if (iIndex > -1) {
					sPrevName = sPrevName.Substring(0,iIndex);
				}
				Transform tranPrevProduct = goGrid.transform.Find(sPrevName);
				if (tranPrevProduct){
                    if(tranPrevProduct.gameObject.GetComponent<UIButtonCustom>() != null){
                        Debug.Log("Włączamy item UIButtonCustom");
                        tranPrevProduct.gameObject.GetComponent<UIButtonCustom>().isEnabled = true;
                    } else {
                        Debug.Log("Włączamy item UIButton");
				        tranPrevProduct.gameObject.GetComponent<UIButton>().isEnabled = true;
                    }
                }
			}
			if(tranProduct){
                if(tranProduct.gameObject.GetComponent<UIButtonCustom>() != null){
                    Debug.Log("Wyłączamy item UIButtonCustom");
                    tranProduct.gameObject.GetComponent<UIButtonCustom>().isEnabled = false;
                } else {
                    Debug.Log("Wyłączamy item UIButton");
			        tranProduct.gameObject.GetComponent<UIButton>().isEnabled = false;
                }
			}
			// validacja KONIEC product button we wszystkich gridach
			if (spriteLineFlour.enabled &&
				spriteLineEggs.enabled &&
				spriteLineMilk.enabled &&
				spriteLineButter.enabled &&
				spriteLineSugar.enabled &&
				spriteLineSalt.enabled) {
				goNext.SetActive(true);
			}
		}
	}

	/// <summary>
	/// bDrop false means a drag has started, and bDragging then blocks new hints until the drop.
	/// Both cases clear the current hint and stop the hand. A drop also restarts the idle timer,
	/// while the arrow pulses are stopped only when a drag starts with a hint running.
	/// </summary>
	public void DragAndDropAction(bool bDrop)
	{
		bDragging = !bDrop;
		handManager.StopChecking ();
		if (bDrop) {
			fNoActionStartTime = Time.time;
            if (tweenScaleActual != null) {
                tweenScaleActual.value = new Vector3(1,1,1);
                tweenScaleActual.enabled = false;
                tweenScaleActual = null;
            }
        } else {
            if (tweenScaleActual != null) {
                tweenScaleActual.value = new Vector3(1,1,1);
                tweenScaleActual.enabled = false;
                tweenScaleActual = null;
                StartStopButtonTweener(tweenScaleFlourButtonLeft, false);
                StartStopButtonTweener(tweenScaleFlourButtonRight, false);
                StartStopButtonTweener(tweenScaleProductsButtonLeft, false);
                StartStopButtonTweener(tweenScaleProductsButtonRight, false);
                StartStopButtonTweener(tweenScaleProductsButtonLeft, false);
                StartStopButtonTweener(tweenScaleProductsButtonRight, false);
            }
        }
	}

    /// <summary>
    /// Only logs the tag.
    /// </summary>
    public void PrevPhase(string sTag)
    {
	Debug.Log ("prevphase"+sTag);

    }
}
