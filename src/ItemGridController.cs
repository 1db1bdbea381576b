using UnityEngine;

/// <summary>
/// Class ItemGridController.
/// </summary>
public class ItemGridController : MonoBehaviour, IEnergyListener
{
    // ICONOS
    public UIAtlas atlas;
    public Item item;
    public UILabel iLvlLabel;
    public UILabel priceLabel;
    private Color priceLabelColor;
    public UILabel nameLabel;
    public UILabel effectLabel;
    public UILabel enhancementModifierLabel;
    public UISprite itemImage;
    public SpacedProgressBar progressToNextEnhancement;
    public UILabel POFLbl;
    public AudioClip successfulPurchaseSound;
    public AudioClip failedPurchaseSound;

    #region Awake, Start

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake ()
	{
        // The original price colour is stored so it can be restored once the player can afford the
        // item again.
        priceLabelColor = priceLabel.color;
	}

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start ()
	{
        this.Subscribe();
        // GDD: THE BUTTON DONT NEED BACKGROUND.
        gameObject.GetComponent<UIButton>().normalSprite = "_";
        this.SwitchToUpgrade();
        // if item should be available, enable else disable
        this.RefreshState();
    }
    #endregion

    #region ESSENTIAL METHODS

    /// <summary>
    /// Initialize this instance.
    /// </summary>
    public void Initialize()
    {
        if (item != null)
        {
            // Availability changes make the grid entry enable or disable itself again.
            item.OnStateChanged += RefreshState;
        }
    }

    public void UpgradeItem()
	{
        // Sounds and the label refresh depend on whether the purchase succeeded.
        bool result = ItemManager.Instance.PurchaseUpgrade(item.id);

        if (result)
        {
            Singleton<SoundSetting>.Instance.PlaySound ( successfulPurchaseSound );
            this.SwitchToUpgrade();
            this.UpdateItemInformation();
        }
        else
        {
            Singleton<SoundSetting>.Instance.PlaySound ( failedPurchaseSound );
        }
    }
    #endregion
    #region UI UPDATE

    /// <summary>
    /// Switches to upgrade.
    /// </summary>
    private void SwitchToUpgrade()
    {
        if (item.level > 0)
        {
        }
    }

    /// <summary>
    /// Gets controller item info and assigns it to the UI elements.
    /// </summary>
    public void UpdateItemInformation(GUIAssetLoader assetLoader = null)
	{
		if(item == null)
		{
			return;
		}
		
		itemImage.atlas = this.atlas;
        this.SetPriceText();

        this.changeShadowedText(iLvlLabel, item.level.ToString());
        this.nameLabel.text = item.name;
        // effect/tap
        this.effectLabel.text = "+" + CustomFormatter.getFormattedFloat(item.EffectPerPeriod(item.level + 1));
        
        if (item.spriteName != null)
        {
	        itemImage.spriteName = item.spriteName;
			itemImage.MakePixelPerfect();
        }
        this.changeShadowedText(enhancementModifierLabel, item.eppModifier.ToString("F0"));
        // range(1-10)
        this.progressToNextEnhancement.SetActiveSquares(item.level % item.enhancementLevelGap);

        this.RefreshUpgrades ();
    }

    /// <summary>
    /// Disables this instance.
    /// </summary>
    public void Disable()
    {
	    gameObject.GetComponent<UIButton>().enabled = false;
	    itemImage.color = new Color(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// Enables this instance.
    /// </summary>
    public void Enable()
    {
	    gameObject.GetComponent<UIButton>().enabled = true;
	    // GDD: CHANGE THE COLOR OF THE ICONS.
	    itemImage.color = new Color(1, 1, 1);
    }

    /// <summary>
    /// Refreshs the state.
    /// </summary>
    public void RefreshState()
    {
	    if (item.IsAvailable())
	    {
		    Enable();
	    }
	    else
	    {
		    Disable();
	    }
    }
    #endregion

    #region UPDATE LABEL
    // UPDATE THE LABELS TOGETHER WITH THE SHADED
    /// <summary>
    /// Changes the shadowed text.
    /// </summary>
    /// <param name="lbl">Lbl.</param>
    /// <param name="text">Text.</param>
    private void changeShadowedText(UILabel lbl, string text)
    {
        lbl.text = text;
        // Every label here must have a shadow label as its first child, or this throws.
        lbl.transform.GetChild(0).GetComponent<UILabel>().text = text;
    }

    private void RefreshUpgrades()
    {
        // One purchase changes energy and availability, so every item and building entry is
        // refreshed.
        ItemManager.Instance.RefreshItemGridStates();
        BuildingManager.Instance.RefreshBuildingGridStates();
    }

    // UPDATE LABEL PRICE

    private void SetPriceText()
    {
        // GDD: SHOW IF THE MAX ITEM  
        if (item.Price() > EnergyManager.MaxEnergy)
        {
            changeShadowedText(priceLabel, "MAX");
            return;
        }

        changeShadowedText(priceLabel, CustomFormatter.getFormattedFloatWithMinimumDigits(item.Price(), 1));
        SetPriceTextColor(Singleton<EnergyManager>.Instance.CurrentEnergy);
    }

    /// <summary>
    /// Sets the color of the price text.
    /// </summary>
    /// <param name="energyLevel">Energy level.</param>
    private void SetPriceTextColor(float energyLevel)
	{
		if(item.Price() > energyLevel)
		{
			priceLabel.color = Color.red;
		}
		else
		{
			priceLabel.color = priceLabelColor;
		}
	}
    #endregion
    #region SUBSCRIBE AND NOTIFY
    /// <summary>
    /// Subscribe this instance.
    /// </summary>
    public void Subscribe()
    {
        Singleton<EnergyManager>.Instance.AcceptEnergyObserver(this);
    }
    /// <summary>
    /// Notify the specified energyLevel.
    /// </summary>
    /// <param name="energyLevel">Energy level.</param>
    public void Notify(float energyLevel)
    {
        // Inactive entries skip the update; the colour is set again the next time the info is
        // refreshed.
        if (gameObject.activeInHierarchy)
        {
			SetPriceTextColor (energyLevel);
		}
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    private void OnDestroy()
    {
        // The manager may already be destroyed during shutdown, so it is checked before
        // unsubscribing.
        if(Singleton<EnergyManager>.Instance != null)
        {
            Singleton<EnergyManager>.Instance.RemoveEnergyObserver(this);
        }
    }

    #endregion
}
