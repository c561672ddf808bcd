/*
 * Runs the cupcake filling step as a state machine. First four shelf items are dropped onto the
 * cup slots; when all four are set, the state becomes ClickingCups and the next button appears.
 * NextPhase removes the shelf and enables the cup targets. Clicking a cup calls FillingCup, the
 * bowl travels and tips, RotationFinish starts PouringCake, and Update grows the cake for three
 * seconds. BringBowlBack then returns the bowl, and RotationFinish either reopens the remaining
 * cups or ends once four are filled. A HandManager hint is kept aimed at the next step, and
 * navigation is locked while a cup fills.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class FillingManager : MonoBehaviour {

    public UISprite[] arrSpriteTarget;
    public HandManager handManager;
    public GameObject goNext;
    public GameObject goPrev;
    public GameObject backAndroid;
    public GameObject backToMenu;
    public GameObject goShelf;
    public GameObject goButtonLeft;
    public GameObject goButtonRight;
    public GameObject goBowl;
    public Transform bowlRemovePos;
    public Material matParticles;

    private ParticleSystem particleSys;
    private float fPouringTime;
    /// <summary>
    /// Pouring length in seconds. The cake sprite only starts growing after the first second, so it
    /// grows over the remaining two.
    /// </summary>
    private float fMaxPouringTime = 3.0f;
    /// <summary>
    /// One flag per cup slot, set by SetCup; CheckState needs all four set to leave ChoosingCups.
    /// </summary>
    private bool[] arrbCupsChoosen = new bool[4];
    /// <summary>
    /// Set by FillingCup when a cup is picked, not when its pour ends; only PrevPhase clears these
    /// flags.
    /// </summary>
    private bool[] arrbCupsFilled = new bool[4];
    /// <summary>
    /// Slot index of the cup being filled, or -1 before any has been picked. BringBowlBack places
    /// the burst particle only once this is set.
    /// </summary>
    private int currentFillingCup = -1;

    private SetSizeAndAlpha setSizeAndAlpha;
    private BoxCollider goShelfBoxCollider;

    public GameObject ContainterCups;
    public GameObject cupPrefab;
    private UIPanel panelCups;

    public GameObject unlockDialog;
    private DataController dataController;

    private GameObject dialogBack;

    public GameObject dialogsManager;

    public GameObject bannerItemView;

    /// <summary>
    /// Phases in order of play. PrevPhase can send the flow back to ClickingCups from any state
    /// except FillingCups.
    /// </summary>
    enum FillingState
    {
        ChoosingCups,
        FillingCups,
        ClickingCups,
        PouringCake,
        BringingBowlBack,
        End
    }

    private FillingState fillingState;

    // Use this for initialization
    void Start()
    {

        GameObject goDialogs = GameObject.Find("DialogsPanel");
        dialogBack = goDialogs.transform.Find("DialogBackBtn").gameObject;

        fillingState = FillingState.ChoosingCups;

        initBannerItemView();

        // Creates one shelf item per CupsTypes name. This must run before the unlock pass below,
        // which needs the items to exist and relies on the locks set there.
        generateListItems(ContainterCups, cupPrefab, typeof(CupsTypes));

        handManager.StartChecking();

        // Empty sprite names make every slot start blank; the two loops after it reset the chosen
        // and filled flags.
        foreach (UISprite spriteTarget in arrSpriteTarget)
        {
            spriteTarget.spriteName = String.Empty;
        }
        for (int i = 0; i < arrbCupsChoosen.Length; i++)
        {
            arrbCupsChoosen[i] = false;
        }
        for (int i = 0; i < arrbCupsFilled.Length; i++)
        {
            arrbCupsFilled[i] = false;
        }
        goNext.SetActive(false);

        particleSys = goBowl.GetComponentInChildren<ParticleSystem>();

        Color cakeColor = GameManager.Instance.GetCakeColor();

        // The cake colour from GameManager tints every slot's Cake child and the bowl's particles.
        foreach (UISprite spriteTarget in arrSpriteTarget)
        {
            Transform trCake = spriteTarget.transform.Find("Cake");
            trCake.gameObject.GetComponent<UISprite>().color = cakeColor;
        }

        var mainSettings = particleSys.main;
        mainSettings.startColor = new ParticleSystem.MinMaxGradient( cakeColor );
        // Color is a struct, so the particle start colour set above keeps full alpha; only the
        // renderer tint uses 0.5.
        cakeColor.a = 0.5f;
        particleSys.GetComponent<ParticleSystemRenderer>().material.SetColor("_TintColor",cakeColor);

        // The Yes button's flag starts false here. CheckState sets it to true once any cup is
        // chosen, and PrevPhase clears it again.
        dialogBack.transform.Find("ButtonYes").gameObject.GetComponent<BackAndroid>().bMessageToManager = false;

        goShelfBoxCollider = goShelf.GetComponent<BoxCollider>();

        panelCups = ContainterCups.GetComponentInParent<UIPanel>();

        dataController = GameObject.FindGameObjectWithTag("data_controller").GetComponent<DataController>();

        bool premiumActive = Preferences.GetBool(GameManager.PremiumKey);
        bool cupsUnlocked = Preferences.GetBool(GameManager.CupsUnlocked);
        
        // Premium or the cups-unlocked preference unlocks every item. Otherwise an item is
        // unlocked only if the data controller reports its sprite name as unlocked for the active
        // scene. Neither branch locks anything, so items keep the lock set in generateListItems.
        if ( premiumActive || cupsUnlocked )
        {
            foreach (Transform trItem in ContainterCups.transform)
            {
                trItem.gameObject.GetComponent<UIButtonCustom>().isLocked = false;
            }
        }
        else
        {
            foreach (Transform trItem in ContainterCups.transform)
            {
                string sItemName = trItem.GetComponentInChildren<UISprite>().spriteName;
                Scene scene = SceneManager.GetActiveScene();
                if (!dataController.checkIsLocked(scene.name, sItemName))
                {
                    trItem.gameObject.GetComponent<UIButtonCustom>().isLocked = false;
                }
            }
        }

        // Reports the scene name to the current Android activity through Unity's UnityPlayer Java
        // class.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("gameFlowSendAnalytics", SceneManager.GetActiveScene().name);
    }

    // Update is called once per frame
    void Update()
    {
        // The hand hint is stopped while the unlock dialog is open; nothing here restarts it.
        if (unlockDialog.activeSelf && handManager.IsChecking())
        {
            handManager.StopChecking();
        }

        // During pouring, the back dialog is hidden and the previous, Android back and menu
        // controls are disabled every frame, so the pour cannot be interrupted.
        if (FillingState.PouringCake.Equals(fillingState))
        {
            if (dialogBack.activeSelf)
            {
                dialogBack.SetActive(false);
            }
            goPrev.GetComponent<BoxCollider>().enabled = false;
            backAndroid.SetActive(false);
            backAndroid.GetComponent<BackButton>().enabled=false;
            backToMenu.GetComponent<BoxCollider>().enabled = false;
            // Adds up pouring time. With fMaxPouringTime at 3, the sprite is updated from just
            // after 1 s until the pour ends at 3 s.
            fPouringTime += Time.deltaTime;
            if (fPouringTime > 1.0f)
            {
                setSizeAndAlpha.SetSprite(fPouringTime, fMaxPouringTime, false);
            }
            // Emission is switched on once, on the first pouring frame in which it is off.
            if (!particleSys.emission.enabled)
            {
                ParticleSystem.EmissionModule em = particleSys.emission;
                em.enabled = true;
            }
            // When the time passes the maximum, the timer resets, emission stops and the
            // bowl-return coroutine starts. The switch to BringingBowlBack keeps this block from
            // running again.
            if (fPouringTime > fMaxPouringTime)
            {
                fPouringTime = 0.0f;
                fillingState = FillingState.BringingBowlBack;
                if (particleSys.emission.enabled)
                {
                    ParticleSystem.EmissionModule em = particleSys.emission;
                    em.enabled = false;
                }
                StartCoroutine(BringBowlBack());
            }
        }

        // Target colliders are found by the child names Target plus index. All of them are
        // disabled during pouring, and the next loop keeps filled ones disabled on every frame.
        if (FillingState.PouringCake.Equals(fillingState))
        {
            for (int i = 0; i < arrbCupsFilled.Length; i++)
            {
                GameObject goSprite = gameObject.transform.Find("Target" + i).gameObject;
                goSprite.GetComponent<BoxCollider>().enabled = false;
            }
        }

        for (int i = 0; i < arrbCupsFilled.Length; i++)
        {
            if (arrbCupsFilled[i])
            {
                GameObject goSprite = gameObject.transform.Find("Target" + i).gameObject;
                goSprite.GetComponent<BoxCollider>().enabled = false;
            }
        }
        if (SystemInfo.deviceType == DeviceType.Desktop)
        {
            Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {
                if (hitInfo.collider == goShelfBoxCollider)
                {
                }
            }
        }
        else if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            // On handheld devices each touch that has just begun is raycast. If the shelf collider
            // is the first hit, or lies anywhere along the ray behind another collider,
            // MoveScrollViewClick re-aims the hint.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.GetTouch(i).position);
                    RaycastHit hitInfo;
                    if (Physics.Raycast(ray, out hitInfo))
                    {
                        if (hitInfo.collider == goShelfBoxCollider)
                        {
                            MoveScrollViewClick();
                        }
                        else{
                            RaycastHit[] arrHits = Physics.RaycastAll(ray);
                            foreach(RaycastHit hitItem in arrHits)
                            {
                                if(hitItem.collider == goShelfBoxCollider)
                                {
                                    MoveScrollViewClick();
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adds one child per enum name from the prefab and sets its sprite and button normal sprite to
    /// that name. The UIGrid then lays the children out.
    /// </summary>
    void generateListItems(GameObject containter, GameObject itemPrefab, System.Type type)
    {
        
        string[] typeNames = Enum.GetNames(type);
        for (int i = 0; i < typeNames.Length; i++)
        {
            GameObject item = NGUITools.AddChild(containter, itemPrefab);
            // Names have two digits: index 0 gives Item01, index 8 gives Item09 and index 9 gives
            // Item10. Index 10 onward, that is Item11 and up, starts locked; Item10 does not.
            if (i + 1 > 9)
            { 
                item.name = "Item"+(i+1);
                if (i + 1 > 10 ) { 
                    item.GetComponent<UIButtonCustom>().isLocked = true;
                }
            }
            else{
                item.name = "Item0" + (i + 1);
            }
            item.SetActive(true);
            Transform trItemSprite = item.transform.Find("Sprite");
            trItemSprite.gameObject.GetComponent<UISprite>().spriteName = typeNames[i];
            item.GetComponent<UIButtonCustom>().normalSprite = typeNames[i];
            item.GetComponent<UIButtonCustom>().tweenTarget = trItemSprite.gameObject;
        }
        containter.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Waits one second after pouring stops, then plays the bowl rotation in reverse and sends the
    /// bowl back to its start. The next RotationFinish then finds BringingBowlBack.
    /// </summary>
    IEnumerator BringBowlBack()
    {
        yield return new WaitForSeconds(1);
        goBowl.GetComponent<TweenRotation>().enabled = true;
        goBowl.GetComponent<TweenRotation>().PlayReverse();
        goBowl.GetComponent<BringToPos>().BringToStartPos(-1.0f);
        // The sound object is switched on only to play once, then switched off at once.
        GameObject goPerfectSound = gameObject.transform.Find("PerfectSound").gameObject;
        goPerfectSound.SetActive(true);
        goPerfectSound.GetComponent<UIPlaySound>().Play();
        goPerfectSound.SetActive(false);
        GameObject goParticle = gameObject.transform.Find("Particle").gameObject;
        goParticle.SetActive(true);
        if (currentFillingCup != -1)
        {
            // The burst takes the filled cup's x and y; the two-argument Vector3 sets z to 0.
            Vector3 v3CupPos = arrSpriteTarget[currentFillingCup].transform.position;
            goParticle.transform.position = new Vector3(v3CupPos.x, v3CupPos.y);
        }
        goParticle.GetComponent<ParticleSystem>().Play();
        // The state is no longer ChoosingCups, so this aims the hint at the next unfilled cup.
        HandToCupStartChecking();
    }

    /// <summary>
    /// Called from a slot's drop surface. It plays the drop sound, shows the sprite in the slot,
    /// stores it in GameManager and re-aims the hint. Dropping onto a slot that is already set
    /// replaces its sprite without counting twice, because the flag is simply set to true again.
    /// </summary>
    public void SetCup(int iCupSlot, string spriteName) {
        GameObject goInTargetSound = gameObject.transform.Find("InTargetSound").gameObject;
        if ( goInTargetSound!=null ) {
            goInTargetSound.SetActive(true);
            goInTargetSound.GetComponent<UIPlaySound>().Play();
            goInTargetSound.SetActive(false);
        }
        arrSpriteTarget[iCupSlot].spriteName = spriteName;
        arrbCupsChoosen[iCupSlot] = true;
        GameManager.Instance.SetCupSprite(iCupSlot,spriteName);
        handManager.StopChecking();
        HandToCupStartChecking();
        CheckState();
    }

    /// <summary>
    /// Does nothing while pouring. Starting a drag stops the hint. A drop restarts it only when no
    /// slot has been chosen yet, since SetCup re-aims it in every other case.
    /// </summary>
    public void DragAndDropAction(bool bDrop)
    {
        if ( !FillingState.PouringCake.Equals(fillingState)) { 
            Debug.Log("DragAndDropAction FillingManager" + bDrop);
            if (bDrop)
            {
                bool bAnyCupChoosen = false;
                for (int i = 0; i < arrbCupsChoosen.Length; i++)
                {
                    if (arrbCupsChoosen[i])
                    {
                        bAnyCupChoosen = true;
                        break;
                    }
                }
                if (!bAnyCupChoosen)
                {
                    handManager.StartChecking();
                }
            }
            else
            {
                handManager.StopChecking();
            }
        }
    }

    /// <summary>
    /// Acts only in ChoosingCups. Example: with slots 0, 1 and 3 set the count is 3 and the state
    /// stays; setting slot 2 makes 4, which switches to ClickingCups and shows the next button.
    /// </summary>
    void CheckState() {
        if (FillingState.ChoosingCups == fillingState) {
            int iCupsChoosen = 0;
            for (int i = 0; i < arrbCupsChoosen.Length; i++) {
                if (arrbCupsChoosen[i]) {
                    iCupsChoosen++;
                }
            }
            if (iCupsChoosen == 4) {
                fillingState = FillingState.ClickingCups;
                goNext.SetActive(true);
            }
            dialogBack.transform.Find("ButtonYes").gameObject.GetComponent<BackAndroid>().bMessageToManager = true;
        }
    }

    /// <summary>
    /// Enabling turns on only the targets whose cup is not yet filled; disabling turns all of them
    /// off. With slots 0 and 2 filled, EnableButtons(true) enables slots 1 and 3.
    /// </summary>
    public void EnableButtons(bool bEnable)
    {
        for (int i = 0; i < arrSpriteTarget.Length; i++)
        {
            if (bEnable && (!arrbCupsFilled[i]))
            {
                arrSpriteTarget[i].transform.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                arrSpriteTarget[i].transform.GetComponent<BoxCollider>().enabled = false;
                
            }
        }
    }

    /// <summary>
    /// When the bowl arrives, the rotation tween tips it only in FillingCups; in any other state,
    /// such as the return trip, this only logs.
    /// </summary>
    public void BringToPosEnd(string sTag) {
        Debug.Log("BringToPosEnd "+sTag+" "+fillingState.ToString());
        if (fillingState == FillingState.FillingCups) {
            goBowl.GetComponent<TweenRotation>().enabled = true;
            goBowl.GetComponent<TweenRotation>().PlayForward();
        }
    }

    /// <summary>
    /// Expects iCup in the range 0 to 3. Locks navigation, stops the hint and marks the cup filled
    /// at once; the SetSizeAndAlpha found here is the one Update grows while pouring.
    /// </summary>
    public void FillingCup(int iCup) {
        goPrev.GetComponent<BoxCollider>().enabled = false;
        backAndroid.SetActive(false);
        backAndroid.GetComponent<BackButton>().enabled = false;
        backToMenu.GetComponent<BoxCollider>().enabled = false;

        handManager.StopChecking();
        currentFillingCup = iCup;
        fillingState = FillingState.FillingCups;
        setSizeAndAlpha = arrSpriteTarget[iCup].GetComponentInChildren<SetSizeAndAlpha>();
        arrbCupsFilled[iCup] = true;
    }

    /// <summary>
    /// In BringingBowlBack this counts filled cups. Four ends the step and shows the next button;
    /// fewer reopens the unfilled targets and navigation and returns to ClickingCups. In any other
    /// state it plays the particle system and starts pouring with the timer at zero.
    /// </summary>
    public void RotationFinish() {
        if (fillingState == FillingState.BringingBowlBack) {
            int iCupsFilled = 0;
            for (int i = 0; i < arrbCupsFilled.Length; i++) {
                if (arrbCupsFilled[i]) {
                    iCupsFilled++;
                }
            }
            if (iCupsFilled == 4) {
                fillingState = FillingState.End;
                goNext.SetActive(true);
                goNext.GetComponent<ButtonNext>().bMessageToManager = false;
            }
            else {
                EnableButtons(true);
                fillingState = FillingState.ClickingCups;
                goPrev.GetComponent<BoxCollider>().enabled = true;
                backAndroid.SetActive(true);
                backAndroid.GetComponent<BackButton>().enabled = true;
                backToMenu.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else{
            particleSys.Play();
            fillingState = FillingState.PouringCake;
            fPouringTime = 0.0f;
        }
    }

    /// <summary>
    /// In ChoosingCups the hint runs from a visible shelf item to the first empty slot, 0.1 below
    /// it. If every visible item is locked, it points at the left scroll button instead. If no item
    /// is visible, it starts from the hand's default position. In other states it aims at the first
    /// unfilled cup, 0.1 above it, coming in from 0.15 to the right, with a 4 s check time. Once
    /// every slot is done, no new hint is set.
    /// </summary>
    void HandToCupStartChecking() {
        int iFirstNotChoosen = -1;

        if(FillingState.ChoosingCups.Equals(fillingState)){
            for (int i = 0; i < arrbCupsFilled.Length; i++)
            {
                if (!arrbCupsChoosen[i])
                {
                    iFirstNotChoosen = i;
                    break;
                }
            }
            if (iFirstNotChoosen > -1)
            {
                Vector3 fromPos = handManager.transFromPos.position;
                Vector3 toPos = arrSpriteTarget[iFirstNotChoosen].transform.position;
                toPos.y = toPos.y - 0.1f;

                //sprawdzanie widocznych cupek ,
                bool bFindEnabledPos = true;
                // The loop stops at the first visible unlocked item. The flag ends false only if
                // at least one item was visible and all visible items were locked.
                foreach (Transform trTest in ContainterCups.transform)
                {
                    if (panelCups.IsVisible(trTest.transform.position) )
                    {
                        Debug.Log("Visible: " + trTest.gameObject.name + " " + trTest.transform.position + " isLocked: " + trTest.gameObject.GetComponent<UIButtonCustom>().isLocked);
                        if (!trTest.gameObject.GetComponent<UIButtonCustom>().isLocked)
                        {
                            fromPos = trTest.transform.position;
                            bFindEnabledPos = true;
                            break;
                        }
                        else
                        {
                            bFindEnabledPos = false;
                        }
                    }
                }

                if (!bFindEnabledPos)
                {
                    fromPos = goButtonLeft.transform.position;
                    toPos = goButtonLeft.transform.position;
                }

                handManager.SetFromAndTo(fromPos, toPos);
                handManager.StartChecking();
            }
            return;
        }

        for (int i = 0; i < arrbCupsFilled.Length; i++)
        {
            if (!arrbCupsFilled[i])
            {
                iFirstNotChoosen = i;
                break;
            }
        }
        
        if (iFirstNotChoosen > -1)
        {
            Vector3 toPos = arrSpriteTarget[iFirstNotChoosen].transform.position;
            toPos.y = toPos.y + 0.1f;
            Vector3 fromPos = toPos;
            fromPos.x = fromPos.x + 0.15f;
            handManager.fCheckingTimeMax = 4.0f;
            handManager.SetFromAndTo(fromPos, toPos);
            handManager.StartChecking();
        }
        
    }

    /// <summary>
    /// Re-aims the hint after a touch on the shelf. The target is the first unfilled cup, 0.1 above
    /// it, and the start point comes from the same visible-item search as HandToCupStartChecking.
    /// </summary>
    public void MoveScrollViewClick()
    {
        handManager.StopChecking();
        int iFirstNotFilled = -1;
        for (int i = 0; i < arrbCupsFilled.Length; i++)
        {
            if (!arrbCupsFilled[i])
            {
                iFirstNotFilled = i;
                break;
            }
        }
        if (iFirstNotFilled > -1)
        {
            Vector3 fromPos = handManager.transFromPos.position;
            Vector3 toPos = arrSpriteTarget[iFirstNotFilled].transform.position;
            toPos.y = toPos.y + 0.1f;

            //sprawdzanie widocznych cupek ,
            bool bFindEnabledPos = true;
            foreach (Transform trTest in ContainterCups.transform)
            {
                if (panelCups.IsVisible(trTest.transform.position) )
                {
                    Debug.Log("Visible: " + trTest.gameObject.name + " " + trTest.transform.position + " isLocked: " + trTest.gameObject.GetComponent<UIButtonCustom>().isLocked);
                    if (!trTest.gameObject.GetComponent<UIButtonCustom>().isLocked)
                    {
                        fromPos = trTest.transform.position;
                        bFindEnabledPos = true;
                        break;
                    }
                    else
                    {
                        bFindEnabledPos = false;
                    }
                }
            }
            if (!bFindEnabledPos)
            {
                fromPos = goButtonLeft.transform.position;
                toPos = goButtonLeft.transform.position;
            }

            handManager.fCheckingTimeMax = 4.0f;
            handManager.SetFromAndTo(fromPos, toPos);
            handManager.StartChecking();
        }
        
        // Checking restarts even when every cup is filled, using the hand's previous from and to
        // positions.
        handManager.StartChecking();
    }

    /// <summary>
    /// Leaves the choosing phase: it hides the dialogs, shelf, scroll buttons and next button,
    /// sends the bowl back to its start with 2.0 passed to BringToStartPos, aims the hint at the
    /// first unfilled cup and enables the cup targets.
    /// </summary>
    public void NextPhase(string sTag) {
        dialogsManager.SendMessage("hideDialogs");
        Debug.Log("nextphase"+sTag);
        goNext.SetActive(false);
        goShelf.SetActive(false);
        goButtonLeft.SetActive(false);
        goButtonRight.SetActive(false);
        goBowl.transform.GetComponent<BringToPos>().BringToStartPos(2.0f);
        HandToCupStartChecking();
        EnableButtons(true);
    }

    public void PrevPhase(string sTag)
    {
        Debug.Log("PrevPhase fillingManager");

        // Going back is refused while the bowl is on its way to a cup or tipping over it.
        if (FillingState.FillingCups .Equals(fillingState))
        {
            Debug.Log("PrevPhase fillingCups");
            return;
        }
        dialogsManager.SendMessage("hideDialogs");
        // Clears every filled flag and resets each cup's cake sprite, so all cups must be filled
        // again; the chosen cups and their sprites are kept.
        for (int i = 0; i < arrbCupsFilled.Length; i++)
        {
            GameObject goSprite = gameObject.transform.Find("Target" + i).gameObject;
            goSprite.GetComponent<BoxCollider>().enabled = true;
            arrbCupsFilled[i] = false;
            setSizeAndAlpha = arrSpriteTarget[i].GetComponentInChildren<SetSizeAndAlpha>();
            setSizeAndAlpha.ResetSprite();
        }
        goShelf.SetActive(true);
        goButtonLeft.SetActive(true);
        goButtonRight.SetActive(true);
        goBowl.GetComponent<TweenRotation>().PlayReverse();
        goBowl.GetComponent<TweenRotation>().enabled = false;
        // The bowl is placed straight at bowlRemovePos, and the targets stay disabled until
        // NextPhase runs again.
        goBowl.transform.position = bowlRemovePos.position;
        handManager.StopChecking();
        EnableButtons(false);
        goNext.SetActive(true);
        fillingState = FillingState.ClickingCups;

        dialogBack.transform.Find("ButtonYes").gameObject.GetComponent<BackAndroid>().bMessageToManager = false;
    }

    /// <summary>
    /// Shows the banner only when neither premium nor no-ads is set; nothing here hides it again.
    /// </summary>
    private void initBannerItemView()
    {
        bool bPremiumOn = Preferences.GetBool(GameManager.PremiumKey);
        bool bNoAdsOn = Preferences.GetBool(GameManager.NoAdsKey);
        if ((!bPremiumOn) && (!bNoAdsOn))
        {
            bannerItemView.SetActive(true);
        }
    }
}
