/*
 * Drives one building's row in the upgrades grid. It fills the labels and sprite from its
 * Building, greys the row out or enables it according to availability, and handles purchase clicks
 * through BuildingManager. As an EnergyManager observer it turns the price red whenever current
 * energy is below the price. Once Initialize has run, it also refreshes on the building's
 * OnStateChanged. Several labels have a shadow copy as their first child, and that copy is written
 * alongside.
 */
using UnityEngine;

public class BuildingGridController : MonoBehaviour, IEnergyListener {

    public UIAtlas atlas;

	public Building bld;
    public UILabel iLvlLabel;
    public UILabel priceLabel;
    private Color  priceLabelColor;
	public UILabel nameLabel;
	public UILabel effectLabel;
    public UILabel enhancementModifierLabel;
	public UISprite itemImage;
    
    public SpacedProgressBar progressToNextEnhancement;

    public UILabel POFLbl;

    public AudioClip successfulPurchaseSound;
    public AudioClip failedPurchaseSound;

    void Awake() {
        // Keeps the editor colour of the price label, so it can be restored once the price becomes
        // affordable again.
        priceLabelColor = priceLabel.color;
    }

	// Use this for initialization
	void Start () {
        Subscribe();
        gameObject.GetComponent<UIButton>().normalSprite = "_";
        SwitchToUpgrade();
        RefreshState();
    }

    /// <summary>
    /// Must be called after bld is assigned; BuildingManager sets bld before calling it. Otherwise
    /// no subscription is made.
    /// </summary>
    public void Initialize() {
        if(bld != null)
            bld.OnStateChanged += RefreshState;
    }

	public void UpgradeBuilding() {
        bool success = BuildingManager.Instance.PurchaseUpgrade(bld.id);
        if (success) {
            Singleton<SoundSetting>.Instance.PlaySound(successfulPurchaseSound);
            // A successful purchase refreshes this row, and through RefreshUpgrades every item and
            // building row, so they all re-check availability after the spend.
            UpdateBuildingInformation();
        }
        else {
            Singleton<SoundSetting>.Instance.PlaySound(failedPurchaseSound);
        }
	}

    private void SwitchToUpgrade() {
        if (bld.level > 0) {
        }
    }

    public void UpdateBuildingInformation(GUIAssetLoader assetLoader = null) {
        if (bld == null) { return; }
		
		itemImage.atlas = atlas;
        SetPriceText();
        
        changeShadowedText(iLvlLabel, bld.level.ToString());
		
        nameLabel.text = bld.name;
        // Shows what the next level would give: at level 3 it displays EffectPerPeriod(4) with two
        // decimals.
        effectLabel.text = "+" + CustomFormatter.getFormattedFloat(bld.EffectPerPeriod(bld.level + 1),2);
        if(bld.spriteName != null) {
            itemImage.spriteName = bld.spriteName;
            itemImage.MakePixelPerfect();
        }

        changeShadowedText(enhancementModifierLabel, bld.eppModifier.ToString("F0"));
        // Lights the progress within the current enhancement gap: level 7 with a gap of 5 lights 2
        // squares.
        progressToNextEnhancement.SetActiveSquares(bld.level % bld.enhancementLevelGap);
		
        RefreshUpgrades();
	}
	
	private void RefreshUpgrades() {
        ItemManager.Instance.RefreshItemGridStates();
        BuildingManager.Instance.RefreshBuildingGridStates();
	}

    public void Disable() {
        gameObject.GetComponent<UIButton>().enabled = false;
        itemImage.color = new Color(0.5f, 0.5f, 0.5f);
    }

    public void Enable() {
        gameObject.GetComponent<UIButton>().enabled = true;
        itemImage.color = Color.white;
    }

    public void RefreshState() {
        if (bld.IsAvailable()) {
            Enable();
        }
        else {
            Disable();
        }
    }

    private void changeShadowedText(UILabel lbl, string text) {
        lbl.text = text;
        // Requires the label's first child to carry a UILabel, which is used as its shadow.
        lbl.transform.GetChild(0).GetComponent<UILabel>().text = text;
    }

    private void SetPriceText() {
        // Prices above MaxEnergy show MAX and return before recolouring, so the label keeps its
        // previous colour.
        if (bld.Price() > EnergyManager.MaxEnergy) {
            changeShadowedText(priceLabel, "MAX");
            return;
        }
        changeShadowedText(priceLabel, CustomFormatter.getFormattedFloatWithMinimumDigits(bld.Price(), 1));
        SetPriceTextColor(Singleton<EnergyManager>.Instance.CurrentEnergy);
    }

    private void SetPriceTextColor(float energyLevel) {
        if (bld.Price() > energyLevel) {
            priceLabel.color = Color.red;
        }
        else {
            priceLabel.color = priceLabelColor;
        }
    }

    public void Subscribe() {
        Singleton<EnergyManager>.Instance.AcceptEnergyObserver(this);
    }

    //
    // observer methods
    //

    public void Notify(float energyLevel) {
        // Inactive rows skip recolouring; SetPriceText recolours them the next time their
        // information is updated.
        if (gameObject.activeInHierarchy) {
            SetPriceTextColor(energyLevel);
        }
    }

    void OnDestroy() {
        // Guards against EnergyManager already being gone when this row is destroyed.
        if(Singleton<EnergyManager>.Instance != null) {
            Singleton<EnergyManager>.Instance.RemoveEnergyObserver(this);
        }
        if(bld != null)
            bld.OnStateChanged -= RefreshState;
    }
}
