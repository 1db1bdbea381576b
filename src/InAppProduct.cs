/*
 * Serializable product configuration plus runtime state. Initialize creates the effect object
 * matching inAppType and links it with the controlled tile. Register runs that effect and advances
 * an optional background switcher, and Probe can mark enhancement products fake. The free-sample
 * flag is loaded lazily from player data and saved whenever it is set, while IsFake and
 * controlledGridItem keep the tile's unavailable look in step.
 */
using UnityEngine;

[System.Serializable]
public class InAppProduct {
    public enum InAppEffectClass { Other, EnergyModifier }

    #region Properties
    public string name;
    public string id;
    public string iconName;
    public Vector3 iconCorrection;
    public InAppEffectClass effectType;
    public float price;
	public string priceString;
    public string effectText;
    public bool isOneTimeItem;
    public bool isActivatable;

    //parameters specific for InAppGridItemEne
    public string preEnergyText;

    public InAppProductEffectType inAppType;
    public InAppProductSpecifics typeSpecificData;
    public string[] associatedProducts;
    public bool hasFreeSample;

    public GameObject switchTarget;
    #endregion

    #region MutableProperties

    /// <summary>
    /// Set by the manager from the store's product list.
    /// </summary>
    bool availableOnStore = false;
    bool isFakeInner = false;
    bool isFullyInited = false;

    IBackgroundElementSwitcher elementSwitcherInner;
    IInAppProductEffect effect;

    bool freeSampleInner;
    bool freeSampleInnerIsSet = false;
    public bool freeSample
    {
        get
        {
            if (!freeSampleInnerIsSet)
            {
                // Loaded once, passing hasFreeSample along to the player data lookup; later reads
                // use the cached value.
                freeSampleInner = Singleton<PlayerData>.Instance.LoadInAppFreeSampleState(name, hasFreeSample);
                freeSampleInnerIsSet = true;
            }
            return freeSampleInner;
        }
        set
        {
            freeSampleInner = value;
            // Saved immediately, so a used sample stays used.
            Singleton<PlayerData>.Instance.SaveInAppFreeSampleState(value, name, true);
        }
    }

    InAppGridItem controlledGridItemInner;

    public bool IsFake
    {
        get
        {
            return isFakeInner;
        }
        set {
            isFakeInner = value;
            // Without a tile the flag is only stored; the controlledGridItem setter applies it
            // once a tile is assigned.
            if (controlledGridItem != null) {
                if (isFakeInner) {
                    controlledGridItem.SetUnavailableUI("Unavailable");
                }
                else {
                    controlledGridItem.UnsetUnavailableUI();
                }
            }
        }
    }

    IBackgroundElementSwitcher elementSwitcher
    {
        get {
            if (elementSwitcherInner == null && switchTarget != null) {
                // Looked up lazily from switchTarget; while the result is null, the lookup is
                // retried on each access.
                elementSwitcherInner = switchTarget.GetComponent<IBackgroundElementSwitcher>();
            }
            return elementSwitcherInner;
        }
        set {
            elementSwitcherInner = value;
        }
    }

    public InAppGridItem controlledGridItem {
        get {
            return controlledGridItemInner;
        }
        set {
            controlledGridItemInner = value;
            if (IsFake)
            {
                controlledGridItem.SetUnavailableUI("Unavailable");
            }
            if (effect != null) {
                // Re-links the effect so it follows the new tile; before Initialize the effect is
                // null, and Initialize does the linking instead.
                effect.LinkWithGridItem(value, typeSpecificData);
            }
        }
    }

    #endregion

    #region Methods

    public void Register() {
        Initialize();
        // Initialize runs first so the effect exists; repeated calls return at once.
        effect.OnPurchase(typeSpecificData);
        SwitchVisual();
    }

    public void Probe()
    {
        Initialize();
        // Only enhancement effects are probed; other effects return without changes.
        if (effect.GetType() != typeof(InAppEffectEnhancement))
        {
            return;
        }
        // Probe never clears the flag: once fake, the product stays fake here.
        IsFake = IsFake || !((InAppEffectEnhancement)effect).ProbeEnhancement(typeSpecificData);
    }

    public void SwitchVisual() {
        if (elementSwitcher == null) {
            return;
        }
        elementSwitcher.SwitchToNext();
    }

    public void InitEffect() {
        // A type not listed here leaves effect unchanged.
        if (inAppType == InAppProductEffectType.EnergyBoost) {
            effect=new InAppEffectEnergy();
        }
        else if (inAppType == InAppProductEffectType.EnhancementDriven) {
            effect=new InAppEffectEnhancement(this);
        }
        else if (inAppType == InAppProductEffectType.FreeLotteries) {
            effect=new InAppEffectLottery();
        }
        else if (inAppType == InAppProductEffectType.CurrentEnergyBoost) {
            effect=new InAppEffectCurrentEnergy();
        }
        else if (inAppType == InAppProductEffectType.CurrentEPSBoost) {
            effect=new InAppEffectCurrentPeriodic();
        }
        else if (inAppType == InAppProductEffectType.NoAds) {
            effect=new InAppEffectNoAds();
        }
    }

    public void Initialize() {
        // The body runs once; later calls return at once.
        if (isFullyInited) {
            return;
        }
        // The effect data is tagged with the product name before the effect is built.
        typeSpecificData.ownerName = name;
        InitEffect();
        effect.LinkWithGridItem(controlledGridItem, typeSpecificData);
        isFullyInited = true;
    }

    public void MakeAvailableOnStore() {
        availableOnStore = true;
    }

    public void MakeUnavailableOnStore() {
        availableOnStore = false;
    }

    public bool IsAvailableOnStore() {
        return availableOnStore;
    }

    public void ForceGridItemRefresh()
    {
        if (effect != null)
        {
            effect.ForceGridItemRefresh();
        }
    }

    public void RefreshStatus()
    {
        // Only no-ads products have a status check; the cast needs the effect created by
        // InitEffect, so Initialize must have run first.
        if (inAppType == InAppProductEffectType.NoAds)
        {
            ((InAppEffectNoAds)effect).CheckStatus();
        }
    }

    #endregion
}
