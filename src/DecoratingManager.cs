/*
 * Runs the cupcake decorating scene as one state machine held in decoratingState. Stage changes
 * (pick a cup, decorate, final view) go through ChangeDecoratingState, while tool changes go
 * through ButtonClicked and ShowState, which show toolbars, load textures and show or hide the
 * cream tool. Start builds every item list once through initToolsTable, locking entries from
 * preference flags and then unlocking some through the optional data controller. Update plays the
 * cream pour only while it is touched and shows a hint on the cups after a pause. The public
 * methods take input from other objects and all work on the shared fields decoratingState,
 * m_iTool, isCreamOnCake and the last chosen background and tablecloth.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DecoratingManager : MonoBehaviour
{
    /// <summary>
    /// Negative values are stage or idle states. Values from zero up are tool states, and ShowState
    /// turns them into toolbar indexes by subtracting one: Cream (1) opens toolbar 0 and Background
    /// (9) opens toolbar 8. ButtonClicked casts raw button numbers to this enum, so button numbers
    /// must match these values.
    /// </summary>
    private enum DecoratingState
    {
        ChooseCupcake = -5,
        DecorateCupcake = -4,
        SaveCupcake = -3,
        End = -2,
        NoAction = -1,
        PouringCream = 0,
        Cream = 1,
        Topping = 2,
        Candy = 3,
        Cookie = 4,
        Fruit = 5,
        Candle = 6,
        Plate = 7,
        Tablecloath = 8,
        Background = 9,
    };
    private enum Stage
    {
        SELECT_CUPCAKE = 0,
        DECORATE_CUPCAKE = 1
    };
    public TweenPanelClipOffset tweenPanelClipOffset;
    public HandManager handManager;
    /// <summary>
    /// Indexed by tool state minus one, as ShowState and ShowHideToolbars use it. Start moves every
    /// entry to the position of entry 1, so the array needs at least two elements.
    /// </summary>
    public Transform[] arrTransToolbars;
    public Transform transCreamTool;
    public GameObject dragAndDropRoot;
    public GameObject goPrefab1Topping, goPrefab2Candy, goPrefab3Cookie, goPrefab4Fruit, goPrefab5Candle;
    public UITexture spritePlate;
    public UITexture spriteTablecloath;
    public UITexture spriteBackground;
    private Sprite textureBackground;
    public GameObject goMuffinManager;
    public Camera cam;
    public GameObject ContainterCreams;
    public GameObject creamPrefab;
    public GameObject ContainterCookies;
    public GameObject cookiePrefab;
    public GameObject ContainterFruits;
    public GameObject fruitPrefab;
    public GameObject ContainterCandies;
    public GameObject candyPrefab;
    public GameObject ContainterCandles;
    public GameObject candlePrefab;
    public GameObject ContainterTopping;
    public GameObject toppingPrefab;
    public GameObject ContainterPlates;
    public GameObject platesPrefab;
    public GameObject ContainterTablecloth;
    public GameObject tableclothPrefab;
    public GameObject ContainterBackgrounds;
    /// <summary>
    /// Sub-item index from the last button press; -1 means no sub-item is chosen. ShowState reads
    /// it to decide whether to load a cream, plate, tablecloth or background.
    /// </summary>
    int m_iTool;

    private BoxCollider boxCollManager;
    private MuffinManager muffinManager;
    public GameObject goNext;
    public GameObject goPrev;
    public GameObject backToMenu;
    public GameObject backAndroid;
    public GameObject CupcakeObject;

    public GameObject Container_Stage1;
    public GameObject Container_Stage2;
    public GameObject Container_Stage3;

    private GameObject cupObject;
    /// <summary>
    /// Stays -1 until a cup is picked; goToDecoratingState only writes it while it is -1, and the
    /// ChooseCupcake state resets it.
    /// </summary>
    private int selectedCupIndex = -1;
    private CakesEnum currentCake;

    private BoxCollider creamToolBoxCollider;
    /// <summary>
    /// Time base for the idle hint in Update; set in Start and whenever the ChooseCupcake state is
    /// entered.
    /// </summary>
    float fNoActionStartTime;

    public GameObject FBShareDialog;
    private GameObject generatedItems;

    private DataController dataController;

    /// <summary>
    /// The last tablecloth and background resource paths chosen by the player. The ChooseCupcake
    /// state loads the defaults without clearing these, so going back into DecorateCupcake restores
    /// the earlier choices.
    /// </summary>
    private string lastTablecloth = "Tablecloth/obrus_01";
    private string lastBackground = "background_01";
    /// <summary>
    /// Set true when the pour tween ends and reset to false whenever EnableDisableCreamTool shows
    /// the cream tool again. While it is true, DragAndDropAction does not start the hand checking.
    /// </summary>
    private bool isCreamOnCake = false;

    public GameObject binObject;
    private GameObject dialogBack;
    public GameObject dialogsManager;
    public GameObject bannerItemView;
    private DecoratingState decoratingState;
    void Start()
    {

        initBannerItemView();
        // The state must be set before ShowState below, which reads it. ChooseCupcake is negative,
        // so every toolbar is hidden.
        decoratingState = DecoratingState.ChooseCupcake;
        currentCake = GameManager.Instance.GetCakeType();
        boxCollManager = gameObject.GetComponent<BoxCollider>();
        GameObject BoxCream = transCreamTool.Find("BoxCream").gameObject;
        creamToolBoxCollider = BoxCream.GetComponent<BoxCollider>();
        dialogBack = gameObject.transform.Find("DialogBackBtn").gameObject;

        m_iTool = -1;
        // Must come after boxCollManager is found, because the hide path of EnableDisableCreamTool
        // can disable it. ShowState also moves the next and previous buttons, and the lines
        // further down override that position.
        ShowState(decoratingState, m_iTool, null);
        fNoActionStartTime = Time.time;

        // Stacks every toolbar on the position of toolbar 1, so whichever one ShowHideToolbars
        // turns on appears in the same place.
        for (int i = 0; i < arrTransToolbars.Length; i++)
        {
            if (1 != i)
                arrTransToolbars[i].position = arrTransToolbars[1].position;
        }
        muffinManager = goMuffinManager.GetComponent<MuffinManager>();
        // dataController may stay null. All later lock checks then skip the data controller
        // override and use only the preference flags and index ranges.
        if (GameObject.FindGameObjectWithTag("data_controller") != null)
        {
            dataController = GameObject.FindGameObjectWithTag("data_controller").GetComponent<DataController>();
        }
        // Must run after the dataController lookup, because lockItem and the background checks use
        // it to unlock single items.
        initToolsTable();
        goNext.SetActive(false);
        string CupSpriteName = GameManager.Instance.GetCupSprite(0);
        cupObject = Container_Stage1.transform.Find("Cup0").gameObject;
        Transform transCake = cupObject.transform.Find("Cake");
        // Sets up the four selectable cups Cup0 to Cup3. Each cake sprite takes the CakesEnum name
        // of the current cake, and each cup sprite changes only when GetCupSprite returns a name
        // rather than null.
        for (int i = 0; i < 4; i++)
        {
            CupSpriteName = GameManager.Instance.GetCupSprite(i);
            cupObject = Container_Stage1.transform.Find("Cup" + i).gameObject;
            transCake = cupObject.transform.Find("Cake");
            transCake.gameObject.GetComponent<UISprite>().spriteName = Enum.GetName(typeof(CakesEnum), currentCake);

            if (CupSpriteName != null)
            {

                cupObject.GetComponent<UISprite>().spriteName = CupSpriteName;
            }
        }
        // Root under which PlaceObjectOnMuffin adds the placed decorations. The stage changes and
        // the item queries walk its children.
        generatedItems = GameObject.Find("GeneratedItems").gameObject;

        // In this stage the back dialog's yes button must not report to this manager. The
        // DecorateCupcake and SaveCupcake states set the flag back to true.
        dialogBack.transform.Find("ButtonYes").gameObject.GetComponent<BackAndroid>().bMessageToManager = false;

        // The bin fade stays off until PlaceObjectOnMuffin places the first item.
        binObject.GetComponent<TweenAlpha>().enabled = false;

        // Overrides the -150 that ShowState set through ShowHideToolbars, giving the same y that
        // the ChooseCupcake state uses.
        goNext.transform.localPosition = new Vector3(goNext.transform.localPosition.x, -193);
        goPrev.transform.localPosition = new Vector3(goPrev.transform.localPosition.x, -193);

        // Calls gameFlowSendAnalytics on the current Android activity through the Unity player
        // class, passing the scene name.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("gameFlowSendAnalytics", SceneManager.GetActiveScene().name);
    }
    void Update()
    {

        if (DecoratingState.PouringCream.Equals(decoratingState))
        {

            // The pour tween only moves forward while a touch is present and the muffin manager
            // reports the cream tool's box in bounds. Any other frame pauses it, so the pour
            // follows the player's hold.
            if (muffinManager.IsPointInBounds2(creamToolBoxCollider) && Input.touchCount > 0)
            {
                tweenPanelClipOffset.Begin();
            }
            else
            {
                tweenPanelClipOffset.Pause();
            }
        }
        else if (DecoratingState.ChooseCupcake.Equals(decoratingState))
        {
            // Idle hint: once more than 3 seconds have passed since fNoActionStartTime, the color
            // tweens on every cup and cake are enabled. For example, if the state was entered at
            // t=10, the hints start on the first frame after t=13.
            float fTimeDiff = Time.time - fNoActionStartTime;
            if (fTimeDiff > 3.0f)
            {
                for (int i = 0; i < 4; i++)
                {
                    GameObject cup = Container_Stage1.transform.Find("Cup" + i).gameObject;
                    TweenColor tween = cup.GetComponent<TweenColor>();
                    tween.enabled = true;

                    tween = cup.transform.Find("Cake").gameObject.GetComponent<TweenColor>();
                    tween.enabled = true;
                }
            }
            else
            {
                // Cup0's tween stands in for all four cups. Only when it is running are all cup
                // and cake tweens reset and turned off, so this does not run on every frame.
                if (Container_Stage1.transform.Find("Cup0").gameObject.GetComponent<TweenColor>().enabled)
                    for (int i = 0; i < 4; i++)
                    {
                        GameObject cup = Container_Stage1.transform.Find("Cup" + i).gameObject;
                        TweenColor tween = cup.GetComponent<TweenColor>();
                        tween.ResetToBeginning();
                        tween.enabled = false;

                        tween = cup.transform.Find("Cake").gameObject.GetComponent<TweenColor>();
                        tween.ResetToBeginning();
                        tween.enabled = false;
                    }

            }

        }
        else if (DecoratingState.SaveCupcake.Equals(decoratingState))
        {

        }
    }
    /// <summary>
    /// Reads every unlock flag once and builds each item list from its enum. Backgrounds already
    /// exist in their container and are only unlocked here. Items that are neither premium nor
    /// unlocked are passed to lockItem.
    /// </summary>
    public void initToolsTable()
    {
        bool isPremium = Preferences.GetBool(GameManager.PremiumKey);
        bool isCreamsUnlocked = Preferences.GetBool(GameManager.CreamsUnlocked);
        bool isCandyUnlocked = Preferences.GetBool(GameManager.CandiesUnlocked);
        bool isCookiesUnlocked = Preferences.GetBool(GameManager.CookiesUnlocked);
        bool isTableclothUnlocked = Preferences.GetBool(GameManager.TableclothsUnlocked);
        bool isPlatesUnlocked = Preferences.GetBool(GameManager.TraysUnlocked);
        bool isFruitsUnlocked = Preferences.GetBool(GameManager.FruitsUnlocked);
        bool isToppingUnlocked = Preferences.GetBool(GameManager.ToppingUnlocked);
        bool isBackgroundsUnlocked = Preferences.GetBool(GameManager.BackgroundsUnlocked);
        // Premium or the background flag unlocks every background that has a UIButtonCustom.
        // Deactivating and reactivating the container then runs its children's disable and enable
        // callbacks again.
        if (isPremium || isBackgroundsUnlocked)
        {
            foreach (Transform background in ContainterBackgrounds.transform)
            {
                if (background.gameObject.GetComponent<UIButtonCustom>() != null)
                    background.gameObject.GetComponent<UIButtonCustom>().isLocked = false;
            }
            Debug.Log("backgrounds UNLOCKED");
            ContainterBackgrounds.SetActive(false);
            ContainterBackgrounds.SetActive(true);
        }
        else
        {
            // Without the flags, a background is unlocked only when the data controller reports
            // its sprite unlocked for this scene. Nothing here sets isLocked to true, so the
            // others keep the value they already had. Every background reaching the unlock line
            // must have a UIButtonCustom.
            foreach (Transform background in ContainterBackgrounds.transform)
            {
                var bgName = background.GetComponentInChildren<UISprite>(true).spriteName;
                var scene = SceneManager.GetActiveScene();
                if (dataController != null && !dataController.checkIsLocked(scene.name, bgName))
                {
                    background.gameObject.GetComponent<UIButtonCustom>().isLocked = false;
                }
            }

        }

        Debug.Log("isPremium: " + isPremium + " creamsUnlocked: " + isCreamsUnlocked + " candiesUnlocked: " + isCandyUnlocked + " cookiesUnlocked: " + isCookiesUnlocked + " tableclothUnlocked: " + isTableclothUnlocked +
            " traysUnlocked: " + isPlatesUnlocked + " fruitsUnlocked: " + isFruitsUnlocked + "  toppingUnlocked: " + isToppingUnlocked);
        generateListItems(ContainterCreams, creamPrefab, typeof(CreamTypes), isPremium, isCreamsUnlocked);
        generateListItems(ContainterFruits, fruitPrefab, typeof(FruitTypes), isPremium, isFruitsUnlocked);
        generateListItems(ContainterCookies, cookiePrefab, typeof(CookiesTypes), isPremium, isCookiesUnlocked);
        generateListItems(ContainterCandies, candyPrefab, typeof(CandiesTypes), isPremium, isCandyUnlocked);
        // Candles are passed as premium and unlocked, so lockItem never runs for them.
        generateListItems(ContainterCandles, candlePrefab, typeof(CandlesTypes), true, true);
        generateListItems(ContainterTopping, toppingPrefab, typeof(ToppingTypes), isPremium, isToppingUnlocked);
        generateListItems(ContainterPlates, platesPrefab, typeof(PlatesTypes), isPremium, isPlatesUnlocked);
        generateListItems(ContainterTablecloth, tableclothPrefab, typeof(TableclothTypes), isPremium, isTableclothUnlocked);
    }
    /// <summary>
    /// Adds one child per enum name, in the order the enum declares them. The loop index i is the
    /// value lockItem compares against its ranges, so reordering or inserting enum members changes
    /// which items are locked.
    /// </summary>
    private void generateListItems(GameObject containter, GameObject itemPrefab, Type type, bool isPremium, bool isUnlocked)
    {

        var names = Enum.GetNames(type);
        for (int i = 0; i < names.Length; i++)
        {
            GameObject item = containter.AddChild(itemPrefab);
            // Creams, plates and tablecloths are named from the index: i=0 gives "Item01" and i=11
            // gives "Item012". Other types use the enum name itself.
            if (type.Equals(typeof(CreamTypes)) || type.Equals(typeof(PlatesTypes)) || type.Equals(typeof(TableclothTypes)))
                item.name = "Item0" + (i + 1);
            else
                item.name = names[i];

            item.SetActive(true);
            var spriteTrans = item.transform.Find("Sprite");
            var sprite = spriteTrans.gameObject.GetComponent<UISprite>();
            // The enum name is also the sprite name, so every enum member needs a matching sprite
            // in the atlas.
            sprite.spriteName = names[i];
            if (item.GetComponent<UIButtonCustom>() != null)
            {
                item.GetComponent<UIButtonCustom>().normalSprite = names[i];
                item.GetComponent<UIButtonCustom>().tweenTarget = spriteTrans.gameObject;
            }
            Debug.Log("check : " + type + " isPremium: " + isPremium + " isUnlocked: " + isUnlocked);
            // Reached only when neither premium nor the category flag is set.
            if (!isPremium && !isUnlocked)
                lockItem(i, item, type);


        }
        // The grid is repositioned once, after all children are added.
        containter.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Locks items by their index in the list and then lets the data controller unlock single
    /// sprites. The ranges are exclusive on both ends.
    /// </summary>
    private void lockItem(int i, GameObject item, Type type)
    {
        if (type.Equals(typeof(CreamTypes)))
        {
            // Locked indexes are 5–9, 15–26 and 35 upward, so creams 0–4, 10–14 and 27–34 stay
            // open.
            if ((i > 4 && i < 10) || (i > 14 && i < 27) || i > 34)
                item.GetComponent<UIButtonCustom>().isLocked = true;
        }
        else if (type.Equals(typeof(CandiesTypes)))
        {
            // Locked indexes are 10–16, 21–26, 31–40, 44–59, 64–69 and 74 upward.
            if ((i > 9 && i < 17) || (i > 20 && i < 27) || (i > 30 && i < 41) || (i > 43 && i < 60) || (i > 63 && i < 70) || i > 73)
                item.GetComponent<UIButtonCustom>().isLocked = true;
        }
        else if (type.Equals(typeof(CookiesTypes)))
        {
            // Locked indexes are 5–12, 16–17, 20–24, 27–29, 34–41 and 44 upward.
            if ((i > 4 && i < 13) || (i > 15 && i < 18) || (i > 19 && i < 25) || (i > 26 && i < 30) || (i > 33 && i < 42) || i > 43)
                item.GetComponent<UIButtonCustom>().isLocked = true;
        }
        else if (type.Equals(typeof(TableclothTypes)))
        {
            //0, 1, 2, 3, 4, 5, 6, 7, 8 are default unlocked
            if (i > 8)
                item.GetComponent<UIButtonCustom>().isLocked = true;
        }
        else if (type.Equals(typeof(PlatesTypes)))
        {
            // Plates 0–9 stay open.
            if (i > 9)
                item.GetComponent<UIButtonCustom>().isLocked = true;
        }
        else if (type.Equals(typeof(FruitTypes)))
        {
            // Fruits 0–7 stay open.
            if (i > 7)
                item.GetComponent<UIButtonCustom>().isLocked = true;
        }
        else if (type.Equals(typeof(ToppingTypes)))
        {
            // Toppings 0–14 stay open.
            if (i > 14)
                item.GetComponent<UIButtonCustom>().isLocked = true;
        }
        // This override runs for every type, even when no range matched. Any item whose sprite the
        // data controller reports unlocked in this scene is opened.
        var scene = SceneManager.GetActiveScene();
        var spriteTrans2 = item.transform.Find("Sprite");
        var sprite2 = spriteTrans2.gameObject.GetComponent<UISprite>();
        if (dataController != null && !dataController.checkIsLocked(scene.name, sprite2.spriteName))
        {
            item.GetComponent<UIButtonCustom>().isLocked = false;
        }
    }

    /// <summary>
    /// Running number added to a prefab's name before each clone in PlaceObjectOnMuffin. It grows
    /// by one for each placement in one of the five placing states.
    /// </summary>
    private int itemsCounter = 0;




    /// <summary>
    /// Switches between the three stage states, turning on the matching Stage container and the
    /// objects each stage needs. The parameter hides the field, so the field is written through
    /// this.
    /// </summary>
    private void ChangeDecoratingState(DecoratingState decoratingState)
    {
        this.decoratingState = decoratingState;

        switch (decoratingState)
        {
            case DecoratingState.ChooseCupcake:
                dialogsManager.SendMessage("hideDialogs");
                Container_Stage1.SetActive(true);
                Container_Stage2.SetActive(false);
                Container_Stage3.SetActive(false);
                CupcakeObject.SetActive(false);
                dragAndDropRoot.SetActive(false);
                tweenPanelClipOffset.enabled = false;
                transform.Find("GeneratedItems").gameObject.SetActive(false);
                handManager.StopChecking();
                // Loads the default background and tablecloth but leaves lastBackground and
                // lastTablecloth unchanged, so DecorateCupcake can restore them later.
                loadTexture(spriteBackground, "background_01", 300, 480);
                loadTexture(spriteTablecloath, "Tablecloth/obrus_01", 300, 480);
                selectedCupIndex = -1;
                fNoActionStartTime = Time.time;

                backToMenu.GetComponent<BackToMenu>().isFinalScene = false;
                // ShowHideToolbars(-1) moves the buttons to -150. The lines at the end of this
                // case must run after it to set -193.
                ShowHideToolbars(-1);
                transCreamTool.gameObject.SetActive(false);
                dialogBack.transform.Find("ButtonYes").gameObject.GetComponent<BackAndroid>().bMessageToManager = false;

                goNext.transform.localPosition = new Vector3(goNext.transform.localPosition.x, -193);
                goPrev.transform.localPosition = new Vector3(goPrev.transform.localPosition.x, -193);
                break;
            /******************************************************************************************************/
            /******************************************************************************************************/
            case DecoratingState.DecorateCupcake:

                dialogsManager.SendMessage("hideDialogs");
                Container_Stage1.SetActive(false);
                Container_Stage2.SetActive(true);
                Container_Stage3.SetActive(false);
                CupcakeObject.SetActive(true);
                dragAndDropRoot.SetActive(true);
                transform.Find("GeneratedItems").gameObject.SetActive(true);
                gameObject.transform.Find("Particle").gameObject.SetActive(false);
                gameObject.transform.Find("FinalStageSound").gameObject.SetActive(false);
                tweenPanelClipOffset.enabled = true;
                // Brings back the backdrop chosen before leaving this stage, or the field defaults
                // on the first visit.
                if (lastBackground != null)
                    loadTexture(spriteBackground, lastBackground, 300, 480);
                if (lastTablecloth != null)
                    loadTexture(spriteTablecloath, lastTablecloth, 300, 480);
                backToMenu.GetComponent<BackToMenu>().isFinalScene = false;

                UnityEngine.Debug.Log("Selected cup index" + selectedCupIndex);
                string CupSpriteName = GameManager.Instance.GetCupSprite(selectedCupIndex);
            		// The cake type is read again here, so changes made after Start are used.
            		currentCake = GameManager.Instance.GetCakeType();
                cupObject = CupcakeObject.transform.Find("Cup").gameObject;
                muffinManager.gameObject.GetComponent<UISprite>().spriteName = Enum.GetName(typeof(CakesEnum), currentCake);
                if (CupSpriteName != null)
                {
                    loadTexture(cupObject.GetComponent<UITexture>(), "Cups/" + CupSpriteName, 220, 220);
                }
                // Turns the colliders of placed items back on after SaveCupcake turned them off.
                // Their frames and resize buttons stay hidden until an item is placed or selected
                // again.
                foreach (Transform child in generatedItems.transform)
                {
                    child.GetComponent<BoxCollider>().enabled = true;
                }
                goNext.SetActive(true);
                // The next button is pointed at this manager, so pressing it reaches NextPhase.
                goNext.GetComponent<ButtonNext>().bMessageToManager = true;
                goNext.GetComponent<ButtonNext>().goNextPhaseManager = this.gameObject;
                dialogBack.transform.Find("ButtonYes").gameObject.GetComponent<BackAndroid>().bMessageToManager = true;

                goNext.transform.localPosition = new Vector3(goNext.transform.localPosition.x, -150);
                goPrev.transform.localPosition = new Vector3(goPrev.transform.localPosition.x, -150);
                break;
            /******************************************************************************************************/
            /******************************************************************************************************/
            case DecoratingState.SaveCupcake:
                dialogsManager.SendMessage("hideDialogs");
                GameObject FinalSoundObject = gameObject.transform.Find("FinalStageSound").gameObject;
                FinalSoundObject.SetActive(true);
                FinalSoundObject.GetComponent<UIPlaySound>().Play();

                // Sends the same Android analytics call as Start, with the scene name and a
                // final-scene suffix.
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("gameFlowSendAnalytics", SceneManager.GetActiveScene().name + "-Final Scene");
                backToMenu.GetComponent<BackToMenu>().isFinalScene = true;
                Container_Stage1.SetActive(false);
                Container_Stage2.SetActive(false);
                Container_Stage3.SetActive(true);
                goPrev.layer = 0;
                // NameToLayer looks up the layer by name at run time.
                goPrev.layer = LayerMask.NameToLayer("finalStage");
                CupcakeObject.SetActive(true);

                handManager.StopChecking();

                // Freezes the finished cupcake: every placed item loses its collider, frame and
                // resize button. Each child must have all three.
                foreach (Transform child in generatedItems.transform)
                {
                    child.GetComponent<BoxCollider>().enabled = false;
                    child.Find("Frame").gameObject.SetActive(false);
                    child.Find("ButtonResize").gameObject.SetActive(false);
                }
                ShowHideToolbars(-1);
                transCreamTool.gameObject.SetActive(false);

                GameObject particleObject = gameObject.transform.Find("Particle").gameObject;
                particleObject.SetActive(true);
                particleObject.GetComponent<ParticleSystem>().Play();
                dialogBack.transform.Find("ButtonYes").gameObject.GetComponent<BackAndroid>().bMessageToManager = true;

                goNext.transform.localPosition = new Vector3(goNext.transform.localPosition.x, -150);
                goPrev.transform.localPosition = new Vector3(goPrev.transform.localPosition.x, -150);
                break;
        }
    }

    /// <summary>
    /// Replaces the widget's texture from a Resources path and keeps the widget's current size. The
    /// width and height arguments are overwritten with the widget's own size before use, and
    /// MakePixelPerfect's size is then replaced by them. Each call creates a new material.
    /// </summary>
    private void loadTexture(UITexture texture, string spritePath, int width, int height)
    {
        width = texture.width;
        height = texture.height;
        Texture2D tex = Resources.Load<Texture2D>(spritePath);
        texture.gameObject.GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
        texture.gameObject.GetComponent<UITexture>().mainTexture = tex;
        texture.gameObject.GetComponent<UITexture>().MakePixelPerfect();
        texture.gameObject.GetComponent<UITexture>().width = width;
        texture.gameObject.GetComponent<UITexture>().height = height;

    }



    // Hide unused ToolBars
    //iToolbarToShow param - if -1 then hide all ToolBars
    private void ShowHideToolbars(Int32 iToolbarToShow = -1)
    {
        // Works as a toggle. The requested toolbar is hidden if it is already active and shown
        // otherwise, and all others are hidden. Pressing Cream twice shows toolbar 0 and raises
        // the buttons to -94, then hides it and lowers them to -150.
        bool bShown = false;
        for (var i = 0; i < arrTransToolbars.Length; i++)
        {
            if (i == iToolbarToShow)
            {
                if (arrTransToolbars[i].gameObject.activeSelf)
                {
                    arrTransToolbars[i].gameObject.SetActive(false);
                }
                else
                {
                    bShown = true;
                    arrTransToolbars[i].gameObject.SetActive(true);
                }
            }
            else
            {
                arrTransToolbars[i].gameObject.SetActive(false);
            }
        }
        if (bShown && iToolbarToShow != -1)
        {
            goNext.transform.localPosition = new Vector3(goNext.transform.localPosition.x, -94);
            goPrev.transform.localPosition = new Vector3(goPrev.transform.localPosition.x, -94);
        }
        else
        {
            goNext.transform.localPosition = new Vector3(goNext.transform.localPosition.x, -150);
            goPrev.transform.localPosition = new Vector3(goPrev.transform.localPosition.x, -150);
        }
    }

    /// <summary>
    /// Called when the pour finishes. The state goes back to Cream and the cream counts as placed.
    /// ShowState is not called, so toolbars and the cream tool stay as they are.
    /// </summary>
    public void TweenPanelClipOffsetEnd(string sTag)
    {
        UnityEngine.Debug.Log("TweenPanelClipOffsetEnd");
        decoratingState = DecoratingState.Cream;
        m_iTool = -1;
        isCreamOnCake = true;
    }

    /// <summary>
    /// Characters 4 and 5 of the name are read as a sub-item number, with a leading zero removed.
    /// "Item07..." gives "07", then "7", then ButtonClicked(7, false, null). Names shorter than six
    /// characters make Substring throw. When parsing fails or gives 0, ButtonClicked is skipped.
    /// </summary>
    public void PlaceObjectOnMuffin(Vector3 v3Pos, string sObjectName)
    {
        var sNumber = sObjectName.Substring(4, 2);
        string sFirstDigit = sNumber.Substring(0, 1);
        if (sFirstDigit == "0")
        {
            sNumber = sNumber.Substring(1);
        }
        UnityEngine.Debug.Log("Button On Click PlaceObjectOnMuffin " + sObjectName);

        var number = 0;
        Int32.TryParse(sNumber, out number);
        if (number > 0)
            ButtonClicked(number, false, null);
        GameObject goPrefab = null;

        String prefabSpriteName = String.Empty;
        switch (decoratingState)
        {
            case DecoratingState.Topping:
                goPrefab = goPrefab1Topping;
                goPrefab.name = "ClonedTopping" + itemsCounter++;
                // The last seven characters are removed to get the sprite name, so a
                // twelve-character name keeps its first five. The same rule applies in all five
                // cases.
                prefabSpriteName = sObjectName.Substring(0, sObjectName.Length - 7);
                break;
            case DecoratingState.Candy:
                goPrefab = goPrefab2Candy;
                goPrefab.name = "ClonedCandy" + itemsCounter++;
                prefabSpriteName = sObjectName.Substring(0, sObjectName.Length - 7);
                break;
            case DecoratingState.Cookie:
                goPrefab = goPrefab3Cookie;
                goPrefab.name = "ClonedCookie" + itemsCounter++;
                prefabSpriteName = sObjectName.Substring(0, sObjectName.Length - 7);
                break;
            case DecoratingState.Fruit:
                goPrefab = goPrefab4Fruit;
                goPrefab.name = "ClonedFruit" + itemsCounter++;
                prefabSpriteName = sObjectName.Substring(0, sObjectName.Length - 7);
                break;
            case DecoratingState.Candle:
                goPrefab = goPrefab5Candle;
                goPrefab.name = "ClonedCandle" + itemsCounter++;
                prefabSpriteName = sObjectName.Substring(0, sObjectName.Length - 7);
                break;
        }
        // Nothing is cloned in states other than the five placing states, or when the remaining
        // sprite name still contains "Item".
        if (goPrefab && !prefabSpriteName.Contains("Item"))
        {
            var goItemClone = NGUITools.AddChild(transform.Find("GeneratedItems").gameObject, goPrefab);
            goItemClone.transform.position = v3Pos;
            goItemClone.GetComponent<UISprite>().spriteName = prefabSpriteName;
            // The size set by MakePixelPerfect is replaced with the prefab's size, so every clone
            // has the prefab's dimensions whatever its sprite.
            goItemClone.GetComponent<UISprite>().MakePixelPerfect();
            goItemClone.GetComponent<UISprite>().width = goPrefab.GetComponent<UISprite>().width;
            goItemClone.GetComponent<UISprite>().height = goPrefab.GetComponent<UISprite>().height;

            if (muffinManager != null)
            {
                // A drop point outside the muffin's collider sends the new item back to its start
                // position.
                if (!muffinManager.IsPointInCollider(v3Pos))
                {
                    goItemClone.GetComponent<BringToPos>().BringToStartPos();
                }
            }
            DecoratingDragDropItem dragAndDropItem = goItemClone.GetComponent<DecoratingDragDropItem>();
            if (dragAndDropItem)
            {
                dragAndDropItem.goDragDropManager = goMuffinManager;
                dragAndDropItem.muffinManager = muffinManager;
            }
            GameObject frameObject = goItemClone.transform.Find("Frame").gameObject;
            GameObject buttonResizeObject = goItemClone.transform.Find("ButtonResize").gameObject;
            // The new item starts selected, with its frame, resize button and drag component
            // enabled. getActiveDecorationgObject and UncheckAllItems find it through that enabled
            // drag component.
            frameObject.SetActive(true);
            buttonResizeObject.SetActive(true);
            dragAndDropItem.enabled = true;
            // The bin's fade is enabled on first use and then played forward on every placement.
            if (!binObject.GetComponent<TweenAlpha>().enabled)
                binObject.GetComponent<TweenAlpha>().enabled = true;
            if (binObject != null)
                binObject.GetComponent<TweenAlpha>().PlayForward();
        }
    }

    public void NextPhase(String sTag)
    {
        UnityEngine.Debug.Log("nextphase" + sTag);
        ChangeDecoratingState(DecoratingState.SaveCupcake);
        goNext.SetActive(false);
    }

    public void PrevPhase(String sTag)
    {
        UnityEngine.Debug.Log("prevphase" + sTag);
        // Leaving the decorate stage is checked first. The Stage2 container check also covers any
        // tool state, such as Topping, that is open while decorating. The final stage, or an
        // active Stage3, goes back to decorating.
        if (DecoratingState.DecorateCupcake.Equals(decoratingState) || Container_Stage2.activeSelf || DecoratingState.Cream.Equals(decoratingState))
        {
            goNext.SetActive(false);
            ChangeDecoratingState(DecoratingState.ChooseCupcake);
        }
        else if (DecoratingState.SaveCupcake.Equals(decoratingState) || Container_Stage3.activeSelf)
        {
            ChangeDecoratingState(DecoratingState.DecorateCupcake);
        }
    }

    public void goToDecoratingState(GameObject cupObject)
    {
        UnityEngine.Debug.Log("CupName: " + cupObject.name);

        String CupName = cupObject.name;
        // The fourth character of the cup name is the index: "Cup2" gives '2' and then 2. A
        // character that is not a digit makes Convert throw.
        char numer = CupName[3];
        if (selectedCupIndex == -1)
            selectedCupIndex = Convert.ToInt32(new string(numer, 1));

        ChangeDecoratingState(DecoratingState.DecorateCupcake);
    }


    /// <summary>
    /// Returns the first placed item whose drag component is enabled, or null when there is none.
    /// Every child of the generated-items root must have a DecoratingDragDropItem.
    /// </summary>
    public GameObject getActiveDecorationgObject()
    {
        GameObject activeObject = null;
        foreach (Transform child in generatedItems.transform)
        {
            if (child.GetComponent<DecoratingDragDropItem>().enabled)
            {
                activeObject = child.gameObject;
                break;
            }
        }
        return activeObject;
    }

    /// <summary>
    /// Clears the selection of the first enabled item only. The loop stops there, and any later
    /// enabled item stays selected.
    /// </summary>
    public void UncheckAllItems()
    {
        foreach (Transform child in generatedItems.transform)
        {
            if (child.GetComponent<DecoratingDragDropItem>().enabled)
            {
                child.GetComponent<DecoratingDragDropItem>().enabled = false;
                child.Find("Frame").gameObject.SetActive(false);
                child.Find("ButtonResize").gameObject.SetActive(false);
                break;
            }
        }
    }

    public void DragAndDropAction(bool bDrop)
    {
        // A drop pauses the pour.
        if (DecoratingState.PouringCream.Equals(decoratingState))
            tweenPanelClipOffset.Pause();
        else if (DecoratingState.Cream.Equals(decoratingState) || DecoratingState.PouringCream.Equals(decoratingState))
        {
            // While the cream tool is up and no cream has been poured, a drop starts the hand
            // checking again.
            if (!isCreamOnCake)
                handManager.StartChecking();
        }
    }

    /// <summary>
    /// Starts the pour. From here on, Update resumes or pauses the tween on each frame.
    /// </summary>
    public void OnTriggerTool(string sTag)
    {
        UnityEngine.Debug.Log("OnTriggerTool " + m_iTool);
        decoratingState = DecoratingState.PouringCream;
        tweenPanelClipOffset.Begin();
    }

    public void StartDragAction(string sTag)
    {
        UnityEngine.Debug.Log("StartDragAction decoratingManager" + sTag);
        handManager.StopChecking();
    }
    /********************/
    // Function called when Button is pressed from muffin editor
    // iButtonNo - what we need to do with state machine
    // bMain - true if main state, false - sub state
    // buttonSprite - sprite name on button
    /********************/
    public void ButtonClicked(Int32 iButtonNo, bool bMain, string buttonSprite)
    {
        UnityEngine.Debug.Log("checkClick: iButtonNo: " + iButtonNo + " bMain: " + bMain + " buttonSprite: " + buttonSprite);
        // A main button sets the tool state directly from its number.
        if (bMain)
        {
            decoratingState = (DecoratingState)iButtonNo;
            // The background lock refresh runs again each time the background menu opens, so
            // preference changes made since Start take effect.
            if (DecoratingState.Background.Equals(decoratingState))
            {
                bool isPremium = Preferences.GetBool(GameManager.PremiumKey);
                bool isBackgroundsUnlocked = Preferences.GetBool(GameManager.BackgroundsUnlocked);
                if (isPremium || isBackgroundsUnlocked)
                {
                    foreach (Transform background in ContainterBackgrounds.transform)
                    {
                        if (background.gameObject.GetComponent<UIButtonCustom>() != null)
                            background.gameObject.GetComponent<UIButtonCustom>().isLocked = false;
                    }
                    Debug.Log("backgrounds UNLOCKED");
                    ContainterBackgrounds.SetActive(false);
                    ContainterBackgrounds.SetActive(true);
                }
                else
                {
                    foreach (Transform background in ContainterBackgrounds.transform)
                    {
                        var bgName = background.GetComponentInChildren<UISprite>(true).spriteName;
                        var scene = SceneManager.GetActiveScene();
                        if (dataController != null && !dataController.checkIsLocked(scene.name, bgName))
                        { 
                            background.gameObject.GetComponent<UIButtonCustom>().isLocked = false;
                        }
                    }

                }
            }
            // ~0 is -1, so a main button always clears the sub-item choice.
            m_iTool = ~0;
        }
        else
        {
            // A sub-item press records its index and hides every toolbar. ShowState then reopens
            // the current state's toolbar because it is now inactive, so the toolbar stays
            // visible.
            m_iTool = iButtonNo;
            ShowHideToolbars();
        }

        ShowState(decoratingState, m_iTool, buttonSprite);
    }

    /// <summary>
    /// Opens the toolbar for the state, applies the chosen sub-item, and finally shows the cream
    /// tool or hides it. Cream and Plate accept sub-item 0 and up, while Tablecloath and Background
    /// need 1 or more.
    /// </summary>
    private void ShowState(DecoratingState decoratingState, int iTool, String buttonSprite)
    {
        bool bPouringCream = false;

        // The hand checking is stopped first. Only the Cream case with a chosen sub-item starts it
        // again.
        handManager.StopChecking();

        var iToolbar = (int)decoratingState;
        // States at 0 or below, such as PouringCream and the stage states, hide all toolbars.
        // Because the toolbars toggle, pressing the same main button again closes its toolbar.
        if (iToolbar > 0)
        {
            iToolbar -= 1;
            ShowHideToolbars(iToolbar);
        }
        else
        {
            ShowHideToolbars(-1);
        }

        switch (decoratingState)
        {
            case DecoratingState.End:
                break;

            case DecoratingState.NoAction:
                break;

            case DecoratingState.PouringCream:
                UnityEngine.Debug.Log("PouringCream");

                handManager.StopChecking();
                break;

            case DecoratingState.Cream:
                UnityEngine.Debug.Log("Cream");
                // The cream tool appears only after a cream sub-item is picked. A main Cream press
                // leaves bPouringCream false, which hides the tool.
                if (-1 < iTool)
                {
                    if (buttonSprite != null && buttonSprite.Length > 0)
                    {
                        tweenPanelClipOffset.enabled = false;
                        transCreamTool.GetComponent<CupcakeDragDropItem>().enabled = false;
                        GameObject cream = tweenPanelClipOffset.transform.Find("Cream").gameObject;
                        loadTexture(cream.GetComponent<UITexture>(), "Creams/" + buttonSprite, 224, 153);
                        // If the tool is already visible, EnableDisableCreamTool will skip it, so
                        // its pour is reset here. That lets a new cream be poured from the start.
                        if (transCreamTool.gameObject.activeSelf)
                        {
                            tweenPanelClipOffset.ResetPanelAndTweener();
                            tweenPanelClipOffset.enabled = true;
                            transCreamTool.GetComponent<CupcakeDragDropItem>().enabled = true;
                            transCreamTool.GetComponent<CupcakeDragDropItem>().bBringBack = true;
                            NGUITools.SetActive(transCreamTool.gameObject, true);
                            boxCollManager.enabled = true;
                        }
                    }
                    bPouringCream = true;
                    handManager.StartChecking();
                }
                break;

            case DecoratingState.Topping:
                UnityEngine.Debug.Log("Topping");
                break;

            case DecoratingState.Candy:
                if (-1 < iTool && buttonSprite != null && buttonSprite.Length > 0)
                {
                    // The sprite is set on the candy prefab itself, so later clones of that prefab
                    // start with it.
                    goPrefab2Candy.GetComponent<UISprite>().spriteName = buttonSprite;
                }
                UnityEngine.Debug.Log("Candy");
                break;

            case DecoratingState.Cookie:
                break;

            case DecoratingState.Fruit:
                break;

            case DecoratingState.Candle:
                break;

            case DecoratingState.Plate:
                if (-1 < iTool)
                {
                    if (buttonSprite != null && buttonSprite.Length > 0)
                    {
                        loadTexture(spritePlate, "Plates/" + buttonSprite, 290, 145);
                    }
                }
                break;

            case DecoratingState.Tablecloath:
                if (0 < iTool)
                {
                    if (buttonSprite != null && buttonSprite.Length > 0)
                    {
                        lastTablecloth = "Tablecloth/" + buttonSprite;
                        loadTexture(spriteTablecloath, lastTablecloth, 300, 480);
                    }
                }
                break;

            case DecoratingState.Background:
                if (0 < iTool)
                {
                    // The resource name is built from the index: iTool=3 gives "background_03" and
                    // iTool=12 gives "background_012".
                    lastBackground = "background_0" + iTool;
                    loadTexture(spriteBackground, lastBackground, 300, 480);
                }
                break;

            default:
                break;
        }
        EnableDisableCreamTool(bPouringCream);
    }
    /// <summary>
    /// Shows or hides the cream tool only when its active state actually changes. Showing resets
    /// the pour tween, makes the drag item return to its place, enables the manager's collider and
    /// marks the cream as not placed. Hiding turns off the tween and the collider.
    /// </summary>
    private void EnableDisableCreamTool(bool bEnableDisableCreamTool)
    {
        if (bEnableDisableCreamTool)
        {
            if (!transCreamTool.gameObject.activeSelf)
            {
                tweenPanelClipOffset.ResetPanelAndTweener();
                tweenPanelClipOffset.enabled = true;
                transCreamTool.GetComponent<CupcakeDragDropItem>().enabled = true;
                transCreamTool.GetComponent<CupcakeDragDropItem>().bBringBack = true;
                NGUITools.SetActive(transCreamTool.gameObject, true);
                boxCollManager.enabled = true;

                isCreamOnCake = false;
            }
        }
        else
        {
            if (transCreamTool.gameObject.activeSelf)
            {
                tweenPanelClipOffset.enabled = false;
                NGUITools.SetActive(transCreamTool.gameObject, false);
                boxCollManager.enabled = false;
            }
        }
    }
    /// <summary>
    /// Shows the banner only when neither the premium flag nor the no-ads flag is set. Nothing here
    /// hides it again.
    /// </summary>
    private void initBannerItemView()
    {
        bool isPremium = Preferences.GetBool(GameManager.PremiumKey);
        bool isNoAdsOn = Preferences.GetBool(GameManager.NoAdsKey);
        if (!isPremium && !isNoAdsOn)
        {
            bannerItemView.SetActive(true);
        }
    }
}
