/*
 * Runs a timed lottery. StartCountdown schedules DropBox, which spawns a lottery box; StartLottery
 * sets up the prize intervals and shows the window; PickAPrize draws a weighted prize. Start
 * restores saved X-ray charges, free wins, box state and any unfinished countdown from PlayerData,
 * and the remaining time is saved again on pause, quit and auto-save. Setting numOfXRays persists
 * the count, flies the X-ray drone in or out, refreshes the lazily loaded counter board and raises
 * NoXRaysChanged. Game mode changes hide or show the box and the board.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LotteryController : MonoBehaviour {
    /// <summary>
    /// Represents the arguments of event fired when the number of X-Rays has changed
    /// </summary>
    public class NoXRayChangedEventArgs : EventArgs
    {
        private Int32 numberOfXRays;

        public NoXRayChangedEventArgs(Int32 noXRays)
        {
            NumberOfXRays = noXRays;
        }

        public Int32 NumberOfXRays {
            get {
                return numberOfXRays;
            }
            private set {
                numberOfXRays = value;
            }
        }
    }

    /// <summary>
    /// One weighted prize entry; SetProbabilityIntervals lays the entries end to end over 0 to 1,
    /// and PickAPrize finds the one that contains a roll.
    /// </summary>
    [Serializable]
    public class EventProbability
    {
        public LotteryPrize prize;
        public float probability = 0.5f;

        /// <summary>
        /// Left at zero until SetProbabilityIntervals runs, which happens on each StartLottery.
        /// </summary>
        public float IntervalStart
        {
            get;
            set;
        }

        public override string ToString ()
        {
            return string.Format ("[EventProbability: IntervalStart={0}, probability={1}]", IntervalStart, probability);
        }
    }

    public GUIAssetLoader assetLoader;

    private LotteryWindow window;
    /// <summary>
    /// Order matters: earlier entries claim the probability mass first, and any entry past a
    /// cumulative total of 1 is given probability 0.
    /// </summary>
    public EventProbability[] prizes;
    public GameObject droppedLotteryBox;

    /// <summary>
    /// The time in seconds between one lottery and another
    /// </summary>
    public float timeBetweenLotteries = 60f;

    public SuperModeToggle modeSwitcher;

    public Transform lotteryBoxSlidingParent;

    public event EventHandler<NoXRayChangedEventArgs> NoXRaysChanged;

    public string xrayDronePath;

    private UILabel noxrLabel;
    // This is to discard pouring new value into the board if one is not needed
    private Boolean noxrLabelIsNeeded;

    public float firstLotteryDelay = 60f;

    /// <summary>
    /// Persisted after each change so UseFreeWin keeps counting across restarts within a session.
    /// </summary>
    private Int32 freeWinsLeft;
    public Int32 freeWinCount = 4;

    /// <summary>
    /// The box currently in the scene, created by DropBox or InsertBox; OnGameModeChanged hides and
    /// shows it.
    /// </summary>
    private GameObject actualBox;

    /// <summary>
    /// When the script is already executed, this flag will be true
    /// This allows OnApplicationPause() to check whether the script was initialized
    /// </summary>
    private Boolean isInited;

    private Int32 xRaysLeft;
    /// <summary>
    /// Reads the clamped count; the setter persists the value and updates the drone, the board and
    /// listeners in one step.
    /// </summary>
    public int numOfXRays {
        get{
           return xRaysLeft;
        }
        set{
            // Must run before xRaysLeft is overwritten, since the drone reacts to the crossing
            // between the old and the new count.
            PickDroneAction(xRaysLeft, value);
            // Negative counts are stored as 0, e.g. spending from 0 to -1 leaves xRaysLeft at 0.
            if (value >= 0) {
                xRaysLeft = value;
            }
            else {
                xRaysLeft = 0;
            }
            PlayerData.Instance.SaveLotteryXrayCharges(value);
            // We should update board only if one is activated
            UpdateXRaysLabel (xRaysLeft);
            // Listeners receive the clamped value.
            OnNoXRaysChanged (xRaysLeft);
        }
    }

    public UILabel numOfXRaysLabel {
        get{
            // The board is loaded on first access only while noxrLabelIsNeeded is set; otherwise
            // null is returned and UpdateXRaysLabel does nothing.
            if (noxrLabel == null && noxrLabelIsNeeded) {
                noxrLabel = assetLoader.LoadNoXRayBoard().GetComponentInChildren<UILabel> ();
            }
            return noxrLabel;
        }
        set{
            noxrLabel = value;
        }
    }


    private XRayDroneController droneControllerInner;
    /// <summary>
    /// First access instantiates a drone through LoadDrone; assigning null makes the next access
    /// create a new one.
    /// </summary>
    private XRayDroneController droneController {
        get {
            if (droneControllerInner == null) {
                droneControllerInner = LoadDrone ();
            }
            return droneControllerInner;
        }
        set {
            droneControllerInner = value;
        }
    }
    private GameObject dronePrefab; // to be stored to avoid unnecessary loading

    // Use this for initialization
    void Start ()
    {
        // Assigning through the property rather than the field lets the drone fly in when the
        // saved count is above 0, since xRaysLeft starts at 0.
        numOfXRays = PlayerData.Instance.LoadLotteryXrayCharges ();

        InitializeFreeWinCount ();

        modeSwitcher.GameModeChanged += OnGameModeChanged;

        LotteryModifierCalculator.Instance.WarmUp ();

        // Binds each prize's win and lose actions before any lottery can be drawn.
        InitializePrizes ();
        // Needs InitializeFreeWinCount to have run, because StartCountdown adds firstLotteryDelay,
        // which is zeroed for resumed sessions.
        PickInitialAction();

        // Lets PlayerData save the countdown remainder during auto-saves, without waiting for
        // pause or quit.
        PlayerData.Instance.RegisterForAutoSaving (SaveRemainderCallback);

        // Set last so OnApplicationPause only saves once the countdown fields hold real values.
        isInited = true;
    }

    private void InitializeFreeWinCount()
    {
        if (GameStatus.Instance.IsNewGameSession ()) {
            freeWinsLeft =freeWinCount;
            PlayerData.Instance.SaveLotteryFreeWins (freeWinsLeft);
        }
        else {
            freeWinsLeft = PlayerData.Instance.LoadLotteryFreeWins ();
            // A resumed session has already had its first delay, so the next countdown uses only
            // timeBetweenLotteries or the saved remainder.
            firstLotteryDelay = 0f;
        }
    }

    // Invokes free win, if there are some left
    // Returns whether a free win was active or not
    public Boolean UseFreeWin()
    {
        // With freeWinCount 4, the first four calls in a session return true and later ones return
        // false.
        if (freeWinsLeft > 0) {
            freeWinsLeft--;
            PlayerData.Instance.SaveLotteryFreeWins (freeWinsLeft);
            return true;
        }
        return false;
    }

    private void InitializePrizes()
    {
        foreach (EventProbability ev in prizes) {
            ev.prize.Initialize ();
        }
    }

    private void SetProbabilityIntervals()
    {
        // Running total of probability, capped at 1 so that no entry extends past the end of the
        // interval.
        float startPoint = 0f;
        foreach(var ev in prizes){
            ev.IntervalStart = startPoint;
            if(startPoint < 1f)
            {
                startPoint += ev.probability;
                // An entry that overshoots is trimmed to fill exactly the rest: with 0.5, 0.3 and
                // 0.4 the third starts at 0.8 and is cut to 0.2.
                if(startPoint >= 1f)
                {
                    startPoint = 1f;
                    ev.probability = 1f - ev.IntervalStart;
                }
            }
            else
            {
                // The interval is already full, so this entry can never be picked.
                ev.probability = 0f;
            }
        }
        // If the total falls short, the last entry is stretched to reach 1: with 0.2 and 0.3 the
        // second starts at 0.2 and becomes 0.8.
        if(startPoint < 1f)
        {
            prizes[prizes.Length - 1].probability = 1f - prizes[prizes.Length-1].IntervalStart;
        }
    }

    /// <summary>
    /// Called by pressing lottery box to start a lottery
    /// </summary>
    public void StartLottery()
    {
        // Cleared first so a restart does not reinsert a box that was already opened.
        PlayerData.Instance.SaveLotteryBoxState (false);

        // PickAPrize relies on the IntervalStart values computed here, and the trimming rewrites
        // probability in place.
        SetProbabilityIntervals();

        LoadLotteryWindow();

        window.Show();
    }

    /// <summary>
    /// Sets the predefined state of the lottery window.
    /// Used only on app start.
    /// </summary>
    public void BlockAsLotteryWindow()
    {
        // Loads the window once and parks it inactive with the Deactivator.
        LoadLotteryWindow ();
        window.gameObject.SetActive (false);
        Deactivator.Instance.ProcessDisableRequest (window);
    }

    void LoadLotteryWindow()
    {
        // Loaded once; DestroyLotteryWindow clears the field so the next call loads a fresh
        // window.
        if (window == null) {
            window = assetLoader.LoadLotteryWindow ().GetComponent<LotteryWindow> ();
            window.controller = this;
            UpdateXRaysLabel (xRaysLeft);
        }
    }

    public void DestroyLotteryWindow()
    {
        assetLoader.DestroyLotteryWindow();
        window = null;
    }

    // Inserts box in advance
    public void DropBox()
    {
        // Saved before spawning so a restart uses InsertBox to place the box at its resting point
        // instead of dropping it again.
        PlayerData.Instance.SaveLotteryBoxState (true);
        // The box starts at initialDroppedBoxPosition, and its TweenChain is given the parent used
        // for swaying.
        actualBox = GameObject.Instantiate (droppedLotteryBox, initialDroppedBoxPosition, Quaternion.identity);
        actualBox.GetComponent<TweenChain> ().swayingParent = lotteryBoxSlidingParent;
    }

    public LotteryPrize PickAPrize ()
    {
        // Rescales every configured prize's award and penalty ranges before the draw.
        ApplyPrizeModifiers ();

        // Unity's float Range includes both ends and the interval checks are inclusive too, so a
        // roll on a shared boundary matches the earlier entry.
        var roll = UnityEngine.Random.Range (0f, 1f);
        foreach(var winEv in prizes) {
            if( roll >= winEv.IntervalStart && roll <= (winEv.IntervalStart + winEv.probability))
            {
                // A clone is returned so outcome and amount changes on the drawn prize do not
                // touch the configured entry.
                return winEv.prize.Clone();
            }
        }
        // Reached when the roll falls in no interval.
        return LotteryPrize.GetNothingPrize();
    }

    public void StartCountdown(Boolean alwaysFullDuration = true) 
    {
        float leftTime = PlayerData.Instance.LoadLotteryTimeRemainder ();
        // A negative remainder means nothing was saved or it was already used, and passing true
        // always restarts the full wait; e.g. with 60 and a first delay of 60, a new session waits
        // 120 seconds.
        if (leftTime < 0f || alwaysFullDuration) {
            currentCountdownMaxTime = timeBetweenLotteries + firstLotteryDelay;
            // DropBox is invoked by its name string, so renaming that method breaks the timer.
            Invoke ("DropBox", timeBetweenLotteries + firstLotteryDelay);
        }
        else {
            currentCountdownMaxTime = leftTime;
            Invoke ("DropBox", leftTime);
            // Marks the saved remainder as consumed so a later resume does not reuse it.
            PlayerData.Instance.SaveLotteryTimeRemainder (-1f);
        }       
        // The extra first delay applies only once.
        firstLotteryDelay = 0f;
        // Together with currentCountdownMaxTime this lets the remaining time be computed on pause,
        // quit or auto-save.
        lastCountdownStartTime = Time.time;
    }

    public void UpdateXRaysLabel(Int32 numOfXRays)
    {
        // Null whenever the board is not needed, in which case there is nothing to update.
        if (numOfXRaysLabel == null) {
            return;
        }

        numOfXRaysLabel.text = "Left: " + numOfXRays.ToString(); 
    }

    public void RemoveXRayBoard()
    {
        // Cleared before the label so the property getter does not load the board again.
        noxrLabelIsNeeded = false;

        numOfXRaysLabel = null;
        assetLoader.DestroyNoXRayBoard();
    }

    public void HideXRayBoard()
    {
        // Toggles the board object that is the label's parent; within this file it is reached only
        // while the board is needed, so the getter can load it.
        numOfXRaysLabel.transform.parent.gameObject.SetActive (false);
    }

    public void ShowXRayBoard()
    {
        // Set even in super mode so that leaving super mode lets OnGameModeChanged show the board.
        noxrLabelIsNeeded = true;

        if (modeSwitcher.IsSuperModeActive) {
            // The game is in SM and we just loaded game with no XRay board, that is a fresh one
            return;
        }
        numOfXRaysLabel.text = "Left: " + numOfXRays.ToString();
        numOfXRaysLabel.transform.parent.gameObject.SetActive (true);
    }

    void InsertBox()
    {
        // The box is placed at the last point of the prefab's bump path and its tween is finished
        // at once, restoring a box left from an earlier run.
        Vector3[] inPosition = droppedLotteryBox.GetComponent<TweenChain>().bumpAtTheEnd;
        actualBox = GameObject.Instantiate (droppedLotteryBox, inPosition[inPosition.Length-1], Quaternion.identity);
        var tweener = actualBox.GetComponent<TweenChain> ();
        tweener.swayingParent = lotteryBoxSlidingParent;

        tweener.ToFinish (true);
    }

    private void PickInitialAction()
    {
        // A saved box means the previous run ended with a box waiting, so it is restored instead
        // of counting down.
        Boolean isBoxInserted = PlayerData.Instance.LoadLotteryBoxState();
        if (isBoxInserted) {
            InsertBox();
        }
        else {
            // false lets a saved remainder resume the countdown instead of restarting the full
            // wait.
            StartCountdown(false);
        }
    }

    private void ApplyPrizeModifiers()
    {
        foreach (var prw in prizes) {
            prw.prize.ApplyModifier(LotteryPrize.ModifyableField.All);
        }
    }


    private void OnGameModeChanged(Boolean special)
    {
        if (special && actualBox != null) {
            actualBox.SetActive (false);
        }
        if (!special && actualBox != null) {
            actualBox.SetActive (true);
        }

        // The board is only hidden or shown if it has been requested; RemoveXRayBoard turns this
        // off.
        if (noxrLabelIsNeeded) {
            if (special) {
                HideXRayBoard ();
            }
            else {
                ShowXRayBoard ();
            }
        }
    }
        
    void OnApplicationQuit()
    {
        // Remaining seconds are max time minus elapsed time; e.g. a 120 second countdown started
        // at 10 and quit at 70 saves 60.
        PlayerData.Instance.SaveLotteryTimeRemainder (currentCountdownMaxTime - (Time.time - lastCountdownStartTime));
    }

    void OnApplicationPause(Boolean pause)
    {
        // Skips saving before Start has set the countdown fields.
        if (pause && isInited == true) {
            PlayerData.Instance.SaveLotteryTimeRemainder (currentCountdownMaxTime - (Time.time - lastCountdownStartTime));
        }
    }

    // The mean of lastCountdownStartTime and currentCountdownMaxTime is to record the time that remains
    // until the end of the coundown,
    float lastCountdownStartTime = -1f;

    // currentCountdownMaxTime is basically the max value of the timer, which corresponds to the delay until a lottery
    // It is stored there is case of app stop
    float currentCountdownMaxTime = -1f;

    void SaveRemainderCallback()
    {
        // Same remainder as on quit, passed with false to PlayerData's save.
        PlayerData.Instance.SaveLotteryTimeRemainder (currentCountdownMaxTime - (Time.time - lastCountdownStartTime), false);
    }

    /// <summary>
    /// Spawn point for boxes dropped by DropBox.
    /// </summary>
    Vector3 initialDroppedBoxPosition = new Vector3(-3.6f, 11.5f, 0f);

    private XRayDroneController LoadDrone()
    {
        if (dronePrefab == null) {
            // The prefab is loaded from Resources once and reused for every later drone.
            dronePrefab = Resources.Load<GameObject> (xrayDronePath);
        }
        GameObject newDrone = Instantiate (dronePrefab);
        XRayDroneController dCont = newDrone.GetComponent<XRayDroneController> ();
        dCont.lotController = this;

        return dCont;
    }

    public void DestroyDrone(XRayDroneController dCont)
    {
        Destroy (dCont.gameObject);
        // Asks Unity to release assets that are no longer referenced once the drone is gone.
        Resources.UnloadUnusedAssets ();
    }

    private void PickDroneAction(Int32 prevValue, Int32 nextValue)
    {
        // Only a crossing matters: 2 to 0 flies out, 0 to 3 flies in, and 2 to 1 does nothing.
        if (nextValue <= 0 && prevValue > 0) {
            // Fly out
            droneController.FlyOut();
            // Dropping the reference means the next fly-in instantiates a new drone through
            // LoadDrone.
            droneController = null;
        }
        else if (nextValue > 0 && prevValue <= 0) {
            // Fly in
            droneController.FlyIn();
        }
        else {
            // Nothing to be done
        }
    }


    /// <summary>
    /// Builds new event arguments for each change.
    /// </summary>
    private void OnNoXRaysChanged(Int32 noXRays)
    {
        // Warning: empty event invocation is a posiibility
        if (NoXRaysChanged != null)
            NoXRaysChanged (this, new NoXRayChangedEventArgs (noXRays));
    }

}
