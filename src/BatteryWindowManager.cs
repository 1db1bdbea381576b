/*
 * Drives the battery window. It shows the stored amount, the capacity and the hourly charge rate,
 * and refreshes them whenever the fill level changes or an upgrade is bought. It also binds the
 * grid slots to the controller's upgrades and lets the player claim the stored energy. Start
 * subscribes to both static events, and OnDestroy removes those handlers again.
 */
using UnityEngine;

public class BatteryWindowManager : WindowManager
{
    public UILabel currentFillLabel;
    public UILabel maxCapacityLabel;
    public UILabel rateLabel;
    public BatteryGridController[] gridItemList;


    public AudioClip claimSound;

    void Start()
    {
        BatteryController.OnFillPercentageChange += UpdateLabels;
        // The argument is ignored; -1 only fills the event signature so the labels are filled
        // before any event fires.
        UpdateLabels(-1);
        BatteryGridController.OnUpgradePurchased += OnUpgraded;
        InitializeGrid();
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        BatteryController.OnFillPercentageChange -= UpdateLabels;
        BatteryGridController.OnUpgradePurchased -= OnUpgraded;
    }

    public void ClaimBatteryContents()
    {
        Singleton<BatteryController>.Instance.UseStoredEnergy();
        Singleton<SoundSetting>.Instance.PlaySound(claimSound);
    }

    void UpdateLabels(float fp)
    {
        currentFillLabel.text = CustomFormatter.getFormattedFloatWithMinimumDigits(Singleton<BatteryController>.Instance.CurrentAmount, 2);
        maxCapacityLabel.text = "of " + CustomFormatter.getFormattedFloatWithMinimumDigits(Singleton<BatteryController>.Instance.Capacity, 2);
        SetRateLabel();
    }

    private void SetRateLabel() {
        // The charge rate is scaled by 3600 to give an hourly figure, shown with at least one
        // digit.
        float ratePerHour = Singleton<BatteryController>.Instance.ChargeRate * 3600.0f; // Per Hour
        rateLabel.text = CustomFormatter.getFormattedFloatWithMinimumDigits(ratePerHour, 1);
    }

    void OnEnable()
    {
        // Each time the window opens, every grid item is passed the current energy.
        RefreshPriceTextColors();
    }

    private void RefreshPriceTextColors()
    {
        foreach(BatteryGridController gridItem in gridItemList)
            gridItem.Notify(Singleton<EnergyManager>.Instance.CurrentEnergy);
    }

    private void InitializeGrid()
    {
        BatteryUpgrade[] upgradeArray = Singleton<BatteryController>.Instance.availableUpgrades;
        int length = upgradeArray.Length;
        // Only the first min(slots, upgrades) slots are initialized; any extra slots are left as
        // they are.
        for(int index = 0; index < gridItemList.Length; index++) {
            if(index < length) {
                gridItemList[index].Initialize(upgradeArray[index]);
            }
        }
    }

    void OnUpgraded(BatteryUpgrade upgr)
    {
        UpdateLabels(-1);
    }
}
