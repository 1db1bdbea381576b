/*
 * One store tile for an in-app product. The manager calls Initialize to fill the labels and icon,
 * then calls FinalizeInitialization once linked tiles are attached. From then on the private
 * Set*UI methods move the tile between base, sold, active, disabled and unavailable looks. The
 * unavailable flag overrides the others, and UnsetUnavailableUI replays whichever of the rest
 * still apply. A press runs StartPurchase, which either gives away a free sample or buys through
 * the UM billing client; success stores the purchased state, swaps the UI, disables linked tiles
 * and raises the static OnPurchase event.
 */
using UnityEngine;
using System;
using GameTroopers.Store;
using System.Collections.Generic;

/*
 * Class which represents an instance of an inApp purchasable.
 */
public class InAppGridItem : MonoBehaviour {
    public delegate void PurchasedHandler(bool free, InAppProduct product);
    /// <summary>
    /// Static, so one subscription hears purchases from every tile; the flag is true when a free
    /// sample was used.
    /// </summary>
    public static event PurchasedHandler OnPurchase;

    public InAppProduct product;
    public GUIAssetLoader assetLoader { get; set; }

    //UI 
    public UILabel nameLabel;
    public UILabel mainTextLabel;
    public UILabel priceLabel;
    public UIAtlas atlas;
    public UISprite iPic;
    public UIButton button;
    public GameObject soldArtSet;
    public GameObject soldBg;
    public UILabel soldLabel;
    public Vector3 pictureCorrection;
    public AudioClip clickSound;

    private float duration;
    private float startTime;
    private double lastTick;

    /// <summary>
    /// Tiles that are disabled while this one is sold or active, and re-enabled when it returns to
    /// its base look.
    /// </summary>
    private List<InAppGridItem> associatedItems = new List<InAppGridItem>();

    private bool unavailable = false;
    private bool lockLabel = false;
    private bool pictureCorrectionApplied = false;


    //Properties of active item
    private bool sold = false;
    private bool tempActivated = false;
    protected bool disabled = false;

    public int maxPictureWidth=200;

    private bool displayingPrice = false;
    string priceStrInner;
   private static string priceLabelTextFormat = "{0:F2} $";

    public bool purchased
    {
        get
        {
            // Read from player data on every access, keyed by product name rather than id.
            return Singleton<PlayerData>.Instance.LoadInAppPurchaseState(product.name);
        }
        set
        {
            PurchaseSetterLogic(value);
        }
    }

    public bool IsTemporarilyActivated
    {
        get
        {
            return tempActivated;
        }
    }

    public bool IsDisabled
    {
        get
        {
            return disabled;
        }
    }

    public string priceStr
    {
        get
        {
            // Falls back to the store's localized price, then to the configured price formatted
            // with priceLabelTextFormat; for example, 1.5 gives 1.50 $ under a culture with a dot
            // separator.
            if (String.IsNullOrEmpty(priceStrInner))
            {
                if (String.IsNullOrEmpty(product.priceString))
                {
                    return String.Format(priceLabelTextFormat, product.price);
                }
                else
                {
                    return product.priceString;
                }
            }
            return priceStrInner;
        }
        set
        {
            priceStrInner = value;
        } 
    }

    public void Initialize(InAppProduct product) {
        GetComponent<UIButton>().normalSprite = "_";
        this.product = product;
        InitializeItem();
        product.RefreshStatus();
    }

    public void FinalizeInitialization()
    {
        // The manager calls this after associations are added, so a purchased item can disable its
        // linked tiles.
        UISwitchByState(purchased);
    }

    public virtual void Disable(string text = "Disabled")
    {
        if (disabled)
        {
            return;
        }
        // SetDisabledUI itself does nothing while the tile is sold or active.
        SetDisabledUI(text);
    }

    public virtual void MarkMaxed()
    {
        if (disabled)
        {
            return;
        }
        Disable("Maxed");
    }

    public virtual void Enable()
    {
        if (!disabled)
        {
            return;
        }
        disabled = false;
        SetBaseUI();
        // SetBaseUI is skipped while unavailable, so the unavailable look is put back explicitly.
        if (unavailable)
        {
            SetUnavailableUI("Unavailable");
        }
    }

    public void StartPurchase()
    {
        Singleton<SoundSetting>.Instance.PlaySound (clickSound);
        // Probe may mark the product fake, which makes the IsFake setter put the linked tile in
        // the unavailable look and stops the purchase here.
        product.Probe();

        if (product.IsFake) return;
        HandlePurchase();
    }


    public void AddAssociatedItem(InAppGridItem iagi)
    {
        if (associatedItems == null)
        {
            associatedItems = new List<InAppGridItem>();
        }

        associatedItems.Add(iagi);
    }

    #region StateSwitching

    public void UISwitchByState(bool value)
    {
        if (value)
        {
            ActivatePurchasedUI();
        }
        else
        {
            RestoreBaseUI();
        }
    }

    #endregion

    #region Setup

    protected virtual void InitializeItem()
    {
        nameLabel.text = product.name;
        iPic.atlas = atlas;
        iPic.spriteName = product.iconName;
        iPic.MakePixelPerfect();
        MakePictureFit(iPic);

		if (product.freeSample)
			UpdatePriceLabel("Free", false);
		else
			UpdatePriceLabel(priceStr, true);
        mainTextLabel.text = product.effectText;
    }

    private void MakePictureFit(UISprite pic)
    {
        // Wider icons are scaled down to maxPictureWidth with the height following the width; for
        // example, a 300-wide icon becomes 200 wide at the default setting.
        if (pic.width > maxPictureWidth)
        {
            pic.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            pic.width = maxPictureWidth;
        }
    }

    public void ConfirmPurchase()
    {
        product.Register();
        // The purchased setter updates the UI and saves state only for one-time or activatable
        // products; for other products only the effect runs.
        purchased = true;
    }

    #endregion

    #region TransitionLogic

    private void ActivatePurchasedUI()
    {
        // One-time items take precedence; an item that is neither one-time nor activatable keeps
        // its base look after purchase.
        if (product.isOneTimeItem)
        {
            SetSoldUI();
        }
        else if (product.isActivatable)
        {
            SetTempUI();
        }
    }

    private void SetSoldUI()
    {
        SetActivatedUI("Sold", false);
        sold = true;
        DisableAssociated();
    }

    private void SetTempUI()
    {
        // The sold and disabled states win over the active look.
        if (sold || disabled)
        {
            return;
        }
        SetActivatedUI("Active", false);
        tempActivated = true;
        DisableAssociated();
    }

    private void SetDisabledUI(string text = "Disabled")
    {
        // A sold or active tile keeps that look instead of showing as disabled, and its disabled
        // flag stays false.
        if (sold || tempActivated)
        {
            return;
        }
        SetActivatedUI(text, false);
        disabled = true;
    }

    public void SetUnavailableUI(string text = "Unavailable")
    {
        SetActivatedUI(text, true);
        // Passing force lets this overlay replace any other state's look.
        unavailable = true;
    }

    public void UnsetUnavailableUI()
    {
        // Clears the flags first so SetBaseUI and SetActivatedUI are no longer blocked, then
        // reapplies each remaining state. Disabled is applied last but only shows if the tile is
        // neither sold nor active.
        unavailable = false;
        lockLabel = false;
        SetBaseUI();
        if (sold)
        {
            SetSoldUI();
        }
        if (tempActivated)
        {
            SetTempUI();
        }
        if (disabled)
        {
            SetDisabledUI("Disabled");
        }
    }

    private void DisableAssociated()
    {
        if (associatedItems != null)
        {
            foreach (InAppGridItem iagi in associatedItems)
            {
                iagi.Disable("Disabled");
            }
        }
    }

    private void EnableAssociated()
    {
        if (associatedItems != null)
        {
            foreach (InAppGridItem iagi in associatedItems)
            {
                iagi.Enable();
            }
        }
    }

    private void SetActivatedUI(string priceLabelText, bool force=false)
    {
        // While unavailable, only a forced call may change the look.
        if (unavailable && !force)
        {
            return;
        }
        button.enabled = false;
        soldArtSet.SetActive(true);
        soldBg.SetActive(true);
        UpdatePriceLabel(priceLabelText, true);
        
        // The product name moves onto the sold label and the normal name label is hidden.
        soldLabel.text = nameLabel.text;
        nameLabel.enabled = false;
        ApplyPictureCorrection(true);
    }

    private void ApplyPictureCorrection(bool positive)
    {
        if (positive)
        {
            // The flag keeps repeated calls from shifting the icon twice.
            if (pictureCorrectionApplied)
            {
                return;
            }
            pictureCorrectionApplied = true;
            iPic.transform.localPosition+=pictureCorrection;
            // The first child is detached while iconCorrection is added, so it moves with
            // pictureCorrection but not with the product's own correction. Setting
            // Transform.parent keeps its world position across both reparentings.
            Transform shadow = iPic.transform.GetChild(0);
            shadow.transform.parent = iPic.transform.parent;
            iPic.transform.localPosition+=product.iconCorrection;
            shadow.parent = iPic.transform;
        }
        else
        {
            if (!pictureCorrectionApplied)
            {
                return;
            }
            pictureCorrectionApplied = false;
            iPic.transform.localPosition-=pictureCorrection;
            Transform shadow = iPic.transform.GetChild(0);
            shadow.transform.parent = iPic.transform.parent;
            iPic.transform.localPosition-=product.iconCorrection;
            shadow.parent = iPic.transform;
        }
    }

    private void SetBaseUI()
    {
        // The base look is suppressed while unavailable; UnsetUnavailableUI calls this again once
        // the flag is cleared.
        if (unavailable)
        {
            return;
        }
        button.enabled = true;
        soldArtSet.SetActive(false);
        soldBg.SetActive(false);
        UpdatePriceLabel(product.freeSample ? "Free" : priceStr, true);
        nameLabel.enabled = true;
        ApplyPictureCorrection(false);
        EnableAssociated();
    }

    private void RestoreBaseUI()
    {
        // Only an active tile reverts; sold or never-activated tiles keep their look when the
        // purchased state turns false.
        if (!tempActivated)
        {
            return;
        }
        SetBaseUI();
        EnableAssociated();
        if (unavailable)
        {
            SetUnavailableUI("Unavailable");
            if (tempActivated) {
                lockLabel = true;
            }
        }
        tempActivated = false;
    }

    #endregion

    #region Timer

    private void UpdateTimer(double timeRemaining)
    {
        // lastTick keeps the unclamped rounded value that Update compares against, while the label
        // shows zero for negative time.
        lastTick = Math.Round(timeRemaining);
        if (timeRemaining < 0)
        {
            timeRemaining = 0;
        }
        TimeSpan ts=TimeSpan.FromSeconds(timeRemaining);
        // For example, 90 seconds shows 01:30.
        UpdatePriceLabel(String.Format("{0:D2}:{1:D2}",ts.Minutes,ts.Seconds), true);
    }

    public void StartTimer(float duration)
    {
        this.duration = duration;
        startTime = Time.time;
        lastTick = duration;
        // A duration of 1 second or less is not drawn at the start.
        if (lastTick > 1.0)
        {
            UpdateTimer(lastTick);
        }
    }

    #endregion

    #region Purchase

    private void OnPurchaseFinished(PurchaseResult res, string productId)
    {
        Debug.Log("Purchase finished with the result " + res.ToString());
        if (res == PurchaseResult.OK)
        {
            OnPurchaseSuccessful();
        }
        else
        {
            OnPurchaseFailed();
        }
    }

    void OnPurchaseSuccessful()
    {
        ConfirmPurchase();
        FirePurchaseEvent(false);
    }

    void FirePurchaseEvent(bool free){
        if (OnPurchase != null) {
            OnPurchase(free, product);
        }
    }

    void OnPurchaseFailed()
    {
        //No action required
    }

    private void HandlePurchase()
    {
        StartPurchaseFlow();
    }

    private void StartPurchaseFlow()
    {
        // The free sample is consumed: the flag is saved as used, the label switches to the price,
        // and the purchase completes without billing.
        if (product.freeSample)
        {
            product.freeSample = false;
            UpdatePriceLabel(priceStr, true);
            ConfirmPurchase();
            FirePurchaseEvent(true);
		} else if (ScriptPool.GetInstance().IAPManager.billingConnected) {
			UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseCompletedUM;
			UM_InAppPurchaseManager.Client.Purchase(product.id);
		}
    }

	void OnPurchaseCompletedUM(UM_PurchaseResult result) {
		// Removed on the first result, so this handler runs once per purchase attempt.
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseCompletedUM;

		if (result.isSuccess) {
			OnPurchaseSuccessful ();
		} else {
			OnPurchaseFailed ();
		}
	}

    private void PurchaseSetterLogic(bool value)
    {
        // Consumables get no saved purchased state and no purchased look.
        if (product.isOneTimeItem || product.isActivatable)
        {
            UISwitchByState(value);
            Singleton<PlayerData>.Instance.SaveInAppPurchaseState(value, product.name, true);
        }
    }

    #endregion

    private void UpdatePriceLabel(string priceString, bool isANumber)
    {
        // While locked, every label update is ignored, including the timer, until
        // UnsetUnavailableUI clears the lock.
        if (lockLabel)
        {
            return;
        }
        displayingPrice=isANumber;
        UpdateShadowedText(priceLabel, priceString);
    }

    private void UpdateShadowedText(UILabel lbl, string text)
    {
        lbl.text = text;
        // The label's first child is a second UILabel that receives the same text.
        lbl.transform.GetChild(0).GetComponent<UILabel>().text = text;
    }

    #region MonoBehaviour

    private void Update()
    {
        if (tempActivated)
        {
            // Example: with a duration of 90 and 1.4 s elapsed, round(88.6) gives 89, one below
            // lastTick 90, so the label redraws as 01:29; smaller steps wait for the next full
            // second.
            double timeRemaining = Math.Round(duration - (Time.time - startTime));
            if (lastTick - timeRemaining >= 1.0) {
                UpdateTimer(timeRemaining);
            }
        }
    }

    #endregion
}
