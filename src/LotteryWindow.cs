/*
 * Runs a pick-one-box lottery over the boxes array. Show activates the window and calls InitBoxes,
 * which draws a prize for each box from controller, rolls each outcome, counts the lucky boxes and
 * marks one random box as the adjustable one. Opening a box stores selectedPrize, fills the win or
 * loss label and button text, fires OnPrizeClaimed and switches to the final UI. An x-ray first
 * evens out an all-win or all-lose set, then hints every box's outcome; when none are left, the
 * player is offered a purchase through InAppEffectLottery. Hide unhooks the boxes and returns to
 * the game, where the countdown restarts and low-memory devices destroy the window.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class LotteryWindow : MonoBehaviour,
                             ICloseable, IDeactivatable, IStateful
{
    public LotteryBox[] boxes;
  
    public LotteryController controller;
    public GameObject buttonPanel;
    public GameObject buttonDouble;
    public GameObject buttonAccept;

    public UILabel specialOfferButtonText;
    public UILabel lotteryMessage;
    public UILabel winMessage;
    public UILabel lossMessage;

    public BigBoxController bigBox;

    public AudioClip doubleButtonSound;

    public AudioClip acceptButtonSound;

    public static string messangerName = "LotteryWindow";

    public delegate void OnPrizeClaimedHandler(float prizeSize);

    public event OnPrizeClaimedHandler OnPrizeClaimed;

    public GUIAssetLoader assetLoader;

    private NoInternetPopupController noInternetPopupInner;

    /// <summary>
    /// Count of boxes whose prize came out positive. InitBoxes rebuilds it, and
    /// EscapePerfectOutcomes keeps it in step with the changes it forces.
    /// </summary>
    private short luckyBoxes = 0;

    private static string winButtonText = "DOUBLE FOR FREE";
    private static string loseButtonText = "RECOVER FOR FREE";

    public NoInternetPopupController noInternetPopup
    {
        get
        {
            // While no popup has been assigned, each read asks the asset loader again, because the
            // result is not stored.
            if(noInternetPopupInner == null) { return assetLoader.GetNoInternetPopupController(); }
            else { return noInternetPopupInner; }
        }
        set
        {
            noInternetPopupInner = value;
        }
    }

    /// <summary>
    /// Prize of the randomly chosen box, the only one EscapePerfectOutcomes may flip.
    /// </summary>
    private LotteryPrize dubiousPrize;

    private LotteryPrize selectedPrize;

    private LotteryAppearanceController appearanceController;

    private bool xRayed = false;

    /// <summary>
    /// True from Show until a box is opened; ForceClose uses it to keep the window up while the
    /// player is still picking.
    /// </summary>
    private bool inLottery = false;

    /// <summary>
    /// Set while HandleUseXRayButton is subscribed to InAppEffectLottery.itemPurchased, so that
    /// handler is added only once.
    /// </summary>
    private bool waitingForPurchase = false;

    private LotteryPopupController lpc;

    /// <summary>
    /// Taken from the x-ray popup's answer and invoked on low-memory devices just before the window
    /// is destroyed.
    /// </summary>
    private Action OnClose;

    private bool trackingVideoAdStatus = false;

    private bool restoreMusicRequired = false;

    void Awake()
    {
        Deactivator.Instance.SignUp(this);
        ScriptPool.GetInstance().lotteryWindowAccess.Subscribe(this);
        appearanceController = gameObject.GetComponent<LotteryAppearanceController>();
    }

    void Start()
    {
        PreGameController.Instance.AddCloseable(this);
    }

    private void InitBoxes()
    {
        xRayed = false;
        luckyBoxes = 0;
        // Sorting by local x makes index i the i-th box from the left, and i is also the id each
        // box is initialized with.
        boxes = boxes.OrderBy(x => x.transform.localPosition.x).ToArray();

        bool freeWin = controller.UseFreeWin();

        // Random.Range with ints excludes the upper bound, so with 3 boxes the pick is 0, 1 or 2.
        int xRayBoxID = UnityEngine.Random.Range(0, boxes.Length);
        float[] successChances;
        LotteryPrize[] set = SetUpPrizes(out successChances);

        short[] probSet = LotteryPrize.GetRandomPrizeLevels((short)boxes.Length, successChances);
        for (int i = 0; i < boxes.Length; i++)
        {
            LotteryPrize prize = set[i];
            if (i == xRayBoxID)
            {
                // The picked box always gets true as its second argument and is counted lucky
                // whatever its rolled level.
                prize.DetermineOutcome(probSet[i], true);
                dubiousPrize = prize;
                luckyBoxes++;
            }
            else
            {
                // The other boxes follow the free-win flag, which UseFreeWin read once for the
                // whole set.
                prize.DetermineOutcome(probSet[i], freeWin);
                if(prize.ProbeOutcome())
                {
                    luckyBoxes++;
                }
            }
            boxes[i].Initialize(this, boxes, i, prize);
            // ResetBoxes removes this handler again, so each Show and Hide pair leaves one
            // subscription per box.
            boxes[i].BoxOpenEvent += OnBoxOpened;
        }
    }

    private LotteryPrize[] SetUpPrizes(out float[] successChances)
    {
        LotteryPrize[] prizeSet = new LotteryPrize[boxes.Length];
        successChances = new float[boxes.Length];

        for (int i = 0; i < boxes.Length; i++)
        {
            // Each box gets its own PickAPrize draw, and successChances[i] mirrors prizeSet[i] for
            // GetRandomPrizeLevels.
            prizeSet[i] = controller.PickAPrize();

            successChances[i] = prizeSet[i].successChance;
        }

        return prizeSet;
    }

    private void ResetBoxes()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].Reset();
            boxes[i].BoxOpenEvent -= OnBoxOpened;
        }
    }

    public void Show()
    {
        SetLabel(false);
        gameObject.SetActive(true);
        appearanceController.ActivateInitialUI();
        
        inLottery = true;
        InitBoxes();
    }

    public void Hide()
    {
        HideWithCountdowncheck(true);
    }

    private void HideWithCountdowncheck(bool startCountdown)
    {
        SoundSetting.Instance.PlaySound(acceptButtonSound);

        gameObject.SetActive(false);
        buttonPanel.SetActive(false);
        // Resetting unhooks OnBoxOpened, so a later Show does not deliver each box opening twice.
        ResetBoxes();

        if (startCountdown)
        {
            OnReturnToGame();
        }
    }

    private void OnReturnToGame()
    {
        controller.StartCountdown(true);
        Deactivator.Instance.ProcessEnableRequest(this);

        // On low-memory devices the OnClose callback runs before the window is destroyed, so it
        // can still reach this object.
        if (PreGameController.isLowMemoryDevice) 
        {
            if(OnClose != null)
            {
                OnClose();
            }

            controller.DestroyLotteryWindow(); 
        }

    }

    public void ForceOff()
    {
    }

    public void ForceOn()
    {
    }

    private void OnCompletedVideoAd(string adState, string adTag)
    {
        if(adState.Equals("incentivized_result_complete"))
        {
            // Both counters are raised before the analytics events read them, so the labels carry
            // the new counts; for example, the third ad in a session sends 3.
            PlayerData.Instance.SetSessionLotteryAdCount(PlayerData.Instance.GetSessionLotteryAdCount() + 1, false);
            PlayerData.Instance.SetTotalLotteryAdCount(PlayerData.Instance.GetTotalLotteryAdCount() + 1, true);

            SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.EVENT);

            SA.Analytics.Google.Manager.Client.SetEventCategory("watched_ad_session");
            SA.Analytics.Google.Manager.Client.SetEventAction("lottery_reward_ad");
            SA.Analytics.Google.Manager.Client.SetEventLabel("" + PlayerData.Instance.GetSessionLotteryAdCount());

            SA.Analytics.Google.Manager.Client.Send();

            SA.Analytics.Google.Manager.Client.CreateHit(SA.Analytics.Google.HitType.EVENT);

            SA.Analytics.Google.Manager.Client.SetEventCategory("watched_ad_total");
            SA.Analytics.Google.Manager.Client.SetEventAction("lottery_reward_ad");
            SA.Analytics.Google.Manager.Client.SetEventLabel("" + PlayerData.Instance.GetTotalLotteryAdCount());

            SA.Analytics.Google.Manager.Client.Send();

            // The completed ad pays a win once more; a loss, whose amount is negative as SetLabel's
            // Abs shows, is given back.
            EnergyManager.Instance.AddEnergy(Mathf.Abs(selectedPrize.OutcomeAmount));
        }
    }

    public void HandleModifyLotteryResultButton()
    {
        // Only after a box has been opened is there a result to modify.
        if(selectedPrize == null) { return; }

        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            // Fetch right after Show preloads the next ad, and the listener set afterwards pays
            // only on a completed result.
            Heyzap.HZIncentivizedAd.Show();
            Heyzap.HZIncentivizedAd.Fetch();
            Heyzap.HZIncentivizedAd.SetDisplayListener(OnCompletedVideoAd);
        }
        else
        {
            Heyzap.HZIncentivizedAd.Fetch();
            GameObject popup = ScriptPool.GetInstance().assetLoader.LoadNoInternetPopup();
            popup.GetComponent<NoInternetPopupController>().Open();
        }

        // The window hides whether the ad played or the no-internet popup opened, and the
        // countdown restarts either way.
        Hide();
    }

    public void HandleUseXRayButton()
    {
        if(controller.numOfXRays > 0)
        {
            buttonPanel.SetActive(false);
            XRayBoxes();
            controller.numOfXRays--;
        }
        else 
        {
            Debug.Log("nor xrays");
            // Subscribing this method to purchases means a completed purchase runs it again, now
            // taking the reveal branch; the flag stops a second subscription.
            if(!waitingForPurchase) 
                {
                    Debug.Log("!waiting_for_purchase");
                    InAppEffectLottery.itemPurchased += HandleUseXRayButton;
                    waitingForPurchase = true;
                }
            lpc = assetLoader.GetLotXRayScreenController();
            lpc.ButtonPressed += OptionWasSelected;
        }
    }

    public void DisallowXRayPurchasing()
    {
        buttonPanel.SetActive(false);
    }

    public void AllowXRayPurchasing()
    {
        buttonPanel.SetActive(true);
    }

    private void OptionWasSelected(object sender, LotteryPopupController.ButtonPressedEventArgs e)
    {
        // Only a No answer cancels the pending purchase hook. Any answer unhooks this handler and
        // stores OnLotteryFinish as OnClose.
        if(e.NoWasPressed && waitingForPurchase)
        {
            waitingForPurchase = false;
            InAppEffectLottery.itemPurchased -= HandleUseXRayButton;
        }
        lpc.ButtonPressed -= OptionWasSelected;

        OnClose = e.OnLotteryFinish;
    }

    public void BoxClicked()
    {
        // Once a box is picked, an x-ray no longer helps, so a pending purchase no longer triggers
        // a reveal.
        if(waitingForPurchase)
        {
            waitingForPurchase = false;
            InAppEffectLottery.itemPurchased -= HandleUseXRayButton;
        }
    }

    /// <summary>
    /// True means the close request was handled: during the pick the window stays open, after a
    /// pick it is hidden, and otherwise nothing needed closing.
    /// </summary>
    public bool ForceClose()
    {
        //if in gameplay, ignore
        if(inLottery) { return true; }

        //if count down has ended, hide lottery
        if(buttonPanel.activeInHierarchy)
        {
            Hide();
            return true;
        }

        //else lottery isn't reqquired to close
        return false;
    }

    public bool IsActive()
    {
        if (buttonPanel == null || gameObject == null || !gameObject.activeInHierarchy) { return false; }
        else { return true; }
    }
    
    /// <summary>
    /// restoreMusicRequired records that this window, not the player, switched the music off, so
    /// TurnMusicBackOn undoes only its own change.
    /// </summary>
    private void TurnMusicTempOff()
    {
        if(SoundSetting.Instance.MusicOn) 
        {
            restoreMusicRequired = true;
            SoundSetting.Instance.MusicOn = false;
        }
    }
    
    private void TurnMusicBackOn()
    {
        if(restoreMusicRequired) { SoundSetting.Instance.MusicOn = true; }
        restoreMusicRequired = false;
    }
    
    private void SubscribeForVideoAdEvents()
    {
        // The flag keeps a single registration; UnsubscribeFromVideoAdEvents is handed to
        // RewardVideoManager as the callback that drops it.
        if(trackingVideoAdStatus) { return; }
        
        RewardVideoManager.Instance.NextSubscriber(UnsubscribeFromVideoAdEvents);
        trackingVideoAdStatus = true;
    }
    
    private void UnsubscribeFromVideoAdEvents()
    {
        if(!trackingVideoAdStatus) { return; }
        
        trackingVideoAdStatus = false;
        RewardVideoManager.Instance.ClearCurrentSubscriber();
    }

    private void Reclaim()
    {
        bool outcomePositive = selectedPrize.ProbeOutcome();

        selectedPrize.ReclaimPrize(outcomePositive, 1);
    }

    private void ReclaimSequence()
    {
        Reclaim();
        OnReturnToGame();
    }

    private void OnBoxOpened(int id)
    {
        OnBoxOpenedAct(id);
    }

   private void OnBoxOpenedAct(int id)
    {
        //hide control buttons
        buttonPanel.SetActive(false);

        // The box id works as the array index because InitBoxes passed i after sorting.
        selectedPrize = boxes[id].GetPrize();
        SetLabel(true, selectedPrize.ProbeOutcome(), selectedPrize.OutcomeAmount);

        //show control buttons
        buttonPanel.SetActive(true);

        // For example, a win shows the double text and a loss shows the recover text, on both the
        // label and its shadow.
        ChangeSpecialOfferButtonText(selectedPrize.ProbeOutcome());

        // Listeners, LotteryWindowAccess among them, get the raw OutcomeAmount before the final UI
        // is chosen.
        FirePrizeClaimedEvent(selectedPrize.OutcomeAmount);

        inLottery = false;
        SelectFinalUI(id, selectedPrize);
    }

    private IEnumerator OnBoxOpenedCoroutine(int id)
    {
        //hide control buttons
        buttonPanel.SetActive(false);
        selectedPrize = boxes[id].GetPrize();
        SetLabel(true, selectedPrize.ProbeOutcome(), selectedPrize.OutcomeAmount);

        yield return new WaitForSeconds(1F);

        //show control buttons
        buttonPanel.SetActive(true);

        ChangeSpecialOfferButtonText(selectedPrize.ProbeOutcome());

        FirePrizeClaimedEvent(selectedPrize.OutcomeAmount);
        inLottery = false;
        SelectFinalUI(id, selectedPrize);
    }

    private void SelectFinalUI(int id, LotteryPrize selectedPrize)
    {
        appearanceController.ActivateFinalUI();
        bigBox.SelectImage(selectedPrize.prizeSize);
        SelectLabelByOutcome(selectedPrize.ProbeOutcome());
    }

    private void SelectLabelByOutcome(bool outcome)
    {
        if (outcome)
        {
            appearanceController.ActivateWinnerLabel();
        }
        else
        {
            appearanceController.ActivateLoserLabel();
        }
    }

    private void FirePrizeClaimedEvent(float prize)
    {
        if (OnPrizeClaimed != null) { OnPrizeClaimed(prize); }
    }

    private void SetLabel(bool boxOpened, bool won = false, float amount = 0)
    {
        if(boxOpened)
        {
            lotteryMessage.gameObject.SetActive(false);

            if(won)
            {
                // Win and loss text go to separate labels, and a loss is shown without its sign.
                winMessage.text = CustomFormatter.getFormattedFloatWithMinimumDigits(amount, 2) + "!";
            }
            else
            {
                lossMessage.text = CustomFormatter.getFormattedFloatWithMinimumDigits(Mathf.Abs(amount), 2) + "!";
            }
        }
        else
        {
            lotteryMessage.gameObject.SetActive(true);
        }
    }

    private void ChangeSpecialOfferButtonText(bool win)
    {
        if(win)
        {
            specialOfferButtonText.text = winButtonText;
            ChangeShadowText(specialOfferButtonText, winButtonText);
        }
        else
        {
            specialOfferButtonText.text = loseButtonText;
            ChangeShadowText(specialOfferButtonText, loseButtonText);
        }
    }

    private void ChangeShadowText(UILabel main, string text)
    {
        // The shadow label is expected as the first child and gets the same text, so both layers
        // match.
        main.transform.GetChild(0).GetComponent<UILabel>().text = text;
    }

    private void XRayBoxes()
    {
        // Evening out runs before the outcomes are read, so the hints show the adjusted results.
        EscapePerfectOutcomes();

        for (int i = 0; i < boxes.Length; i++)
        {
            LotteryPrize prize = boxes[i].GetPrize();
            // Each amount is fixed from its outcome size before the hint text is built from it.
            prize.PredetermineAmount(prize.ProbeOutcomeSize());
            boxes[i].ShowHint(prize.ProbeOutcome(), CustomFormatter.getFormattedFloatWithMinimumDigits(Mathf.Abs(prize.OutcomeAmount), 2));
        }

        xRayed = true;
    }

    public void EscapePerfectOutcomes()
    {
        // For example, with 3 boxes all lucky, the adjustable box is forced unlucky, leaving 2;
        // with none lucky, it is forced lucky, leaving 1.
        if(luckyBoxes >= boxes.Length)
        {
            dubiousPrize.ForceUnlucky();
            luckyBoxes--;
        }
        else if(luckyBoxes <= 0)
        {
            dubiousPrize.ForceLucky();
            luckyBoxes++;
        }
    }
}
