/*
 * Drives one shop row for a battery upgrade, showing level, price, next effect, icon and progress
 * toward the next multiplier. It tints the price red when current energy cannot pay it, and
 * watches energy as an observer to retint. After a successful purchase it refreshes the row and
 * raises a static event with the upgrade.
 */
using UnityEngine;
using System;

public class BatteryGridController : MonoBehaviour, IEnergyListener{
	public static event Action<BatteryUpgrade> OnUpgradePurchased;
	
	public UIAtlas atlas;
	public BatteryUpgrade upgr;

	public UILabel iLvlLabel;
	public UILabel priceLabel;
	Color priceLabelColor;
	public UILabel nameLabel;
	public UILabel effectLabel;
	public UILabel enhancementModifierLabel;
	public UISprite itemImage;
	public SpacedProgressBar progressToNextEnhancement;

	public UILabel POFLbl;

	bool isInited = false;

	public AudioClip successfulPurchaseSound;
	public AudioClip failedPurchaseSound;

	void Awake(){
		Init ();
	}

	/// <summary>
	/// Caches the label's original color once. It is also called from SetPriceTextColor, so the
	/// cached color exists whichever path runs first.
	/// </summary>
	void Init(){
		if (isInited)
			return;

		priceLabelColor = priceLabel.color;

		isInited = true;
	}

	void Start () {
		Subscribe ();
		SetPriceTextColor (Singleton<EnergyManager>.Instance.CurrentEnergy);
		gameObject.GetComponent<UIButton> ().normalSprite = "_";
	}

	public void Initialize(BatteryUpgrade up){
		upgr = up;

		UpdateItemInformation();
	}

	public void UpgradeItem(){
		bool suc = upgr.Purchase ();
		if (suc){
			Singleton<SoundSetting>.Instance.PlaySound(successfulPurchaseSound);
			UpdateItemInformation();
			FirePurchaseEvent();
		} else {
			Singleton<SoundSetting>.Instance.PlaySound(failedPurchaseSound);
		}
	}

	public void UpdateItemInformation(GUIAssetLoader assetLoader = null) {
		if (upgr == null)
			return;

		itemImage.atlas = atlas;
		SetPriceText ();		
		iLvlLabel.text = upgr.Level.ToString ("F0");
		nameLabel.text = upgr.name;
		effectLabel.text = "+" + CustomFormatter.getFormattedFloatWithMinimumDigits(upgr.NextEffectForText, 1);

		if (!string.IsNullOrEmpty(upgr.spriteName)){
			itemImage.spriteName = upgr.spriteName;
			itemImage.MakePixelPerfect ();
		}

		enhancementModifierLabel.text = upgr.UpgradeLevelMultiplier.ToString("F0");
		// The squares count levels since the last multiplier step; for example, a gap of 10 at
		// level 23 shows 3.
		progressToNextEnhancement.SetActiveSquares(upgr.Level % BatteryUpgrade.upgradeModifierLevelGap);
	}

	void SetPriceText(){
		// A price beyond the energy cap shows MAX and hides the effect, leaving the price color
		// untouched.
		if (upgr.Price > EnergyManager.MaxEnergy) {
			priceLabel.text = "MAX";
			effectLabel.gameObject.SetActive(false);
			return;
		}
		priceLabel.text = CustomFormatter.getFormattedFloatWithMinimumDigits (upgr.Price, 1);
		SetPriceTextColor (Singleton<EnergyManager>.Instance.CurrentEnergy);
	}

	void SetPriceTextColor(float energyLevel){
		Init ();

		if (upgr.Price > energyLevel)
			priceLabel.color = Color.red;
		else
			priceLabel.color = priceLabelColor;
	}

	#region IListener implementation

	public void Subscribe (){
		Singleton<EnergyManager>.Instance.AcceptEnergyObserver (this);
	}

	public void Notify (float energyLevel){
		// Inactive rows skip the recolor; SetPriceText recolors on the next refresh.
		if (gameObject.activeInHierarchy)
			SetPriceTextColor (energyLevel);
	}
	#endregion

	void OnDestroy(){
		// Checks that the manager still exists, since it may already be gone during teardown.
		if (Singleton<EnergyManager>.Instance != null)
			Singleton<EnergyManager>.Instance.RemoveEnergyObserver (this);
	}

	void FirePurchaseEvent(){
		if (OnUpgradePurchased != null)
			OnUpgradePurchased(upgr);
	}
}
