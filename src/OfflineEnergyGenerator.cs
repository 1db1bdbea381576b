using UnityEngine;
using System;

/// <summary>
/// Starts the battery, and on a start after time away charges it and offers the energy earned
/// meanwhile at the passive rate saved at log-off, through the passive-energy window. Accepting
/// pays it; a watched video pays a bonus on top.
/// </summary>
public class OfflineEnergyGenerator : MonoBehaviour
{
	public GUIAssetLoader assetLoader;

	public event Action OnInitializationFinished;

	private static string rewardMessageFormat = "You got {0} extra energy!";

	private float offlineEnergy;

	void Start()
	{
		Singleton<BatteryController>.Instance.Initialize(this);
		Singleton<PlayerData>.Instance.RegisterForAutoSaving(SaveOfflineRate);
		StartCoroutine(Singleton<Timekeeper>.Instance.SetUpTimeSinceLastLogin(OnTimesKnown));
	}

	/// <summary>
	/// The battery charges for the time away at its rate, up to its capacity. An unknown time away
	/// (-1) earns nothing.
	/// </summary>
	void OnTimesKnown(double timeSinceEpoch, double lastLogOffTime, double timeAway)
	{
		if (timeAway > 0)
		{
			BatteryController battery = Singleton<BatteryController>.Instance;
			battery.Charge((float)(battery.ChargeRate * timeAway));
			offlineEnergy = (float)(Singleton<PlayerData>.Instance.LoadOfflineEpsLevel() * timeAway);
			if (offlineEnergy > 0f)
			{
				OpenWindow(timeAway);
			}
		}
		if (OnInitializationFinished != null)
		{
			OnInitializationFinished();
		}
	}

	void OpenWindow(double timeAway)
	{
		PassiveEnergyWindow window = assetLoader.LoadPassiveEnergyWindow().GetComponent<PassiveEnergyWindow>();
		window.amountLabel.text = CustomFormatter.getFormattedFloat(offlineEnergy);
		window.doubledEnergy.text = CustomFormatter.getFormattedFloat(offlineEnergy * 2f);
		window.timeYouWereAway.text = TimeSpan.FromSeconds(Math.Floor(timeAway)).ToString();
		window.windowTweener.PlayForward();
	}

	/// <summary>
	/// Pays the earned energy times multiplier on top of what accepting pays, and says so.
	/// </summary>
	public void RewardPassiveEnergy(float multiplier)
	{
		float reward = offlineEnergy * multiplier;
		Singleton<EnergyManager>.Instance.AddEnergy(reward);
		assetLoader.GetPassiveEnergyRewardPopupMessageController().ShowMessage(string.Format(rewardMessageFormat, CustomFormatter.getFormattedFloat(reward)));
	}

	/// <summary>
	/// Accepting pays the earned energy once and closes the window.
	/// </summary>
	public void CloseWindow()
	{
		Singleton<EnergyManager>.Instance.AddEnergy(offlineEnergy);
		offlineEnergy = 0f;
		assetLoader.DestroyPassiveEnergyWindow();
	}

	/// <summary>
	/// The passive rate at log-off is what the next start pays for the time away.
	/// </summary>
	void SaveOfflineRate()
	{
		Singleton<PlayerData>.Instance.SaveOfflineEpsLevel(Singleton<EnergyManager>.Instance.PeriodicEnergyBonus, false);
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			Singleton<PlayerData>.Instance.SaveOfflineEpsLevel(Singleton<EnergyManager>.Instance.PeriodicEnergyBonus, true);
		}
	}

	void OnApplicationQuit()
	{
		Singleton<PlayerData>.Instance.SaveOfflineEpsLevel(Singleton<EnergyManager>.Instance.PeriodicEnergyBonus, true);
	}
}
