/*
 * Persists player progress and settings through Unity's PlayerPrefs, mostly as paired save and
 * load methods with string constants as the storage keys. Most setters take an instantSave flag
 * that flushes to disk at once; callers passing false rely on a later PlayerPrefs.Save, such as
 * the one in the autosave loop. That loop starts from Start. Each pass runs the registered save
 * callbacks one per frame, flushes, applies queued registrations and removals, notifies
 * OnValuesSet listeners with battery figures, then waits 40 seconds. The notification is held back
 * until EnergyManager and BatteryController report initialization, by hooking their completion
 * events. TimeSinceEpoch supplies a clock that prefers server time when it and the device clock
 * differ by more than a minute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : Singleton<PlayerData>
{
	/// <summary>
	/// Seconds the autosave coroutine waits between passes; also handed to listeners as
	/// UpdatePeriod.
	/// </summary>
	private const float autoSaveFrequency = 40f;

	/// <summary>
	/// Every constant below is a PlayerPrefs key; changing a string makes existing saves invisible
	/// to the matching load method, which then returns its default.
	/// </summary>
	private const string newGameName            = "newgame";
	private const string soundSettingName       = "soundon";
	private const string musicSettingName       = "musicon";

	private const string energyLevelName        = "energylevel";
	private const string energyPerSecondPassiveName = "epspassive";
	private const string energyPerSecondFinalAdditiveName = "epsfinaladditive";
	private const string totalEnergyCollectedName = "energycollected";

	private const string taskIdName             = "curtaskid";
	private const string taskProgressName       = "curtaskprogress";
	private const string taskCriterionName      = "curtaskcriterion";
	private const string taskRewardModifierName = "curtaskrewmodifier";

	/// <summary>
	/// Prefix constants go in front of a caller-supplied name, giving one key per achievement,
	/// item, building and so on.
	/// </summary>
	private const string achievementStatusPrefix = "achistatus_";
	private const string tempAchiRewardDurationPrefix = "achirew_";

	private const string itemLevelPrefix        = "ilvl_";
	private const string itemEnhancementLevelPrefix = "ienhlvl_";
	private const string itemGroupTopActiveItemPrefix = "igroup_";
	private const string itemSetTempRewardDurationPrefix = "isetrew_";

	private const string buildingLevelPrefix    = "blvl_";
	private const string buildingEnhancementLevelPrefix = "benhlvl_";

	private const string lotteryBoxPresentName  = "boxispresent";
	private const string lotteryFreeWinsName    = "lotfreenames";
	private const string lotteryTimeRemainderName = "lotnextboxtime";
	private const string lotteryXRayChargesName = "lotxraychargesleft";


	private const string specialModeProgressName = "smprogress";
	private const string specialModeRemainingDurationName = "smremduration";

	private const string doubleEnergyBoostStatusName = "dbeneboost";

	/// <summary>
	/// The time under this key, and the one under localNotificationTimeName, go through
	/// SaveDoubleAsString, since PlayerPrefs has no double type and a float keeps only about seven
	/// significant digits.
	/// </summary>
	private const string turnOffTimeName         = "turnoffname";
	private const string offlineEPSName         = "offepsamount";
	private const string durationOfLastSession	= "lastSessionDur";

	private const string autoConnectToGoogleGS = "autoconnectonname";
	private const string localNotificationTimeName = "locnotifytimename";
	private const string localNotificationIdName   = "locnotifyid";
	private const string localNotificationAllowance = "locnotifyallowed";
	private const string showRateWindowPreference = "showratewindow";
	private const string potentialRateWindowCalls = "ratewindowpotcalls";

	private const string enhancementStatePrefix = "enhisactive_";
	private const string enhancementTypePrefix = "enhisperm_";
	private const string enhancementDurationPrefix = "enhdur_";
	private const string inAppPurchaseStatePrefix = "inapppurchasestate_";
	private const string inAppFreeSampleStatePrefix = "freesampleavailable_";
	/// <summary>
	/// Unlike the prefixes, this constant is appended after the caller's class name.
	/// </summary>
	private const string maxModifierName = "modifiermaxname";
	private const string bgSwitcherPrefix = "bgswitcher_";

	private const string doNotAllowAdsName = "adsoffname";

	private const string batteryCapacityName = "batterycapacityname";
	private const string batteryRateName = "batteryratename";
	private const string batteryChargeLevel = "batterychargename";
	private const string batteryUpgradeLevelPrefix = "batteryupgrlevel_";
	private const string batteryChargeRate = "batterychargeratename";

	private const string freeCyberelSuggestTimer = "freeCyberelSuggestTimer";

	private const string lastDate		= "lastDate";
	private const string appliedStacks 	= "appliedStacks";

	private const string sessionNr		= "sessionNumber";
	private const string sessionCyberelAds = "sessionAwAds";
	private const string session2xAds	= "session2xAds";
	private const string sessionLotteryAds	= "sessionLotteryAds";
	private const string sessionUpgradeAds	= "sessionUpgradeAds";
	private const string	totalCyberelAds = "totalAwAds";
	private const string 	total2xAds  = "total2xAds";
	private const string 	totalLotteryAds = "totalLotteryAds";

	/// <summary>
	/// Callbacks registered for autosaving take no arguments and return nothing; AutoSave and
	/// ForceSaveAll invoke them before flushing PlayerPrefs.
	/// </summary>
	public delegate void PrefsSaveCallback();
	/// <summary>
	/// Callbacks run on each autosave pass; DoRemoval and DoAdding change this list only after
	/// AutoSave's foreach over it has finished.
	/// </summary>
	private List<PrefsSaveCallback> saveCallbacks;
	/// <summary>
	/// Pending changes to saveCallbacks are queued here because AutoSave pauses inside its foreach;
	/// altering a List while its enumerator is suspended would make the next MoveNext throw.
	/// </summary>
	private List<PrefsSaveCallback> removeTargets;
	private List<PrefsSaveCallback> addTargets;

	/// <summary>
	/// These flags record whether FireValueUpdatedEvent is currently hooked to each manager's
	/// completion event, so it subscribes at most once per manager.
	/// </summary>
	private static bool waitingForEMInit = false;
	private static bool waitingForBCInit = false;
	/// <summary>
	/// Created on the first notification and then reused, so every listener receives the same
	/// dictionary instance with its entries overwritten each time.
	/// </summary>
	private static Dictionary<string, float> passableValues = null;

	/// <summary>
	/// Makes IncrementSessionNr count at most once for this instance.
	/// </summary>
	private bool updatedSession = false;

	/// <summary>
	/// Receives battery fill figures and the autosave period; the keys are set in
	/// FireValueUpdatedEvent.
	/// </summary>
	public static event Action<Dictionary<string, float>> OnValuesSet;

	void Start ()
	{
		// Autosave runs only as long as this component's coroutines run; Unity stops them when the
		// GameObject is deactivated or this component destroyed.
		StartCoroutine(AutoSave());
	}

	/// <summary>
	/// Returns Unix-epoch seconds from the device clock, but uses Timekeeper's server figure when
	/// that is known and differs by more than 60 seconds. Example: local 1000 and server 1070 give
	/// 1070; local 1000 and server 1030 give 1000.
	/// </summary>
	public static double TimeSinceEpoch()
	{
		DateTime origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		TimeSpan diff = DateTime.UtcNow - origin;
		double localTime = diff.TotalSeconds;

		double fromServer = Timekeeper.Instance.TimeSinceEpoch;

		if (fromServer < 0)
		{
			// No time from the time server is available.
			return localTime;
		}
		else if (Math.Abs(localTime - fromServer) > 60)
		{
			// Server time deviates at least one minute from the local time.
			// Player must have tampered with the time.
			return fromServer;
		}

		return localTime;
	}

	/// <summary>
	/// Each pass saves enhancement durations, then runs every registered callback with a one-frame
	/// pause after each. It then flushes once, applies queued removals and additions, notifies
	/// listeners and waits 40 seconds. The loop has no exit of its own.
	/// </summary>
	private IEnumerator AutoSave()
	{
		while (true)
		{
			EnhancementManager.Instance.SaveCurrentDurations();

			if (saveCallbacks != null)
			{
				foreach (var psc in saveCallbacks)
				{
					psc();
					// Yielding after each callback spreads the save work across frames, so a pass
					// with five callbacks spans five frames before the flush.
					yield return 0;
				}
			}
			// One flush covers the values written by the callbacks above and any earlier writes
			// made with instantSave false.
			PlayerPrefs.Save();
			// Removal runs before adding. After Unregister then Register of the same callback, the
			// removal is applied first and the callback ends up registered, matching the later
			// call.
			DoRemoval();
			DoAdding();
			// Sent on every pass, even when no callbacks are registered.
			FireValueUpdatedEvent();
			yield return new WaitForSeconds(autoSaveFrequency);
		}
	}

	/// <summary>
	/// Builds the shared dictionary from BatteryController and sends it to OnValuesSet, doing
	/// nothing if there are no listeners. When a dependency isn't ready it returns, and that
	/// dependency's completion event invokes it again.
	/// </summary>
	private static void FireValueUpdatedEvent()
	{
		if (!WaitForDependencies()) return;

		if(OnValuesSet != null)
		{
			if(passableValues == null)
			{
				passableValues = new Dictionary<string, float>();
			}

			// Listeners read BatteryFillDuration and BatteryFillCurrent from the battery
			// controller, plus UpdatePeriod, which equals autoSaveFrequency (40).
			passableValues["BatteryFillDuration"] = BatteryController.Instance.FillDuration;
			passableValues["BatteryFillCurrent"] = BatteryController.Instance.CurrentFill;
			passableValues["UpdatePeriod"] = autoSaveFrequency;
			OnValuesSet(passableValues);
		}
	}

	/// <summary>
	/// Returns true only when both EnergyManager and BatteryController report IsInited. They are
	/// checked in order, so while EnergyManager is not ready the battery controller isn't examined.
	/// Each manager found not ready gets FireValueUpdatedEvent hooked once, and the first call that
	/// finds it ready removes the hook.
	/// </summary>
	private static bool WaitForDependencies()
	{
		if(!EnergyManager.Instance.IsInited)
		{
			if (!waitingForEMInit)
			{
				// The completion event re-enters FireValueUpdatedEvent, which checks both
				// dependencies again.
				EnergyManager.Instance.OnInitializationComplete += FireValueUpdatedEvent;
				waitingForEMInit  = true;
			}
			return false;
		}
		else
		{
			if (waitingForEMInit)
			{
				EnergyManager.Instance.OnInitializationComplete -= FireValueUpdatedEvent;
				waitingForEMInit  = false;
			}
		}

		if(!BatteryController.Instance.IsInited)
		{
			if (!waitingForBCInit)
			{
				// BatteryController's completion event is reached through the type, unlike
				// EnergyManager's, which belongs to its instance.
				BatteryController.OnInitializationComplete += FireValueUpdatedEvent;
				waitingForBCInit  = true;
			}
			return false;
		}
		else
		{
			if (waitingForBCInit)
			{
				BatteryController.OnInitializationComplete -= FireValueUpdatedEvent;
				waitingForBCInit  = false;
			}
		}

		return true;
	}

	/// <summary>
	/// Pushes the latest battery figures to listeners when the application quits.
	/// </summary>
	private void OnApplicationQuit()
	{
		FireValueUpdatedEvent();
	}

	/// <summary>
	/// Lets other code push fresh values outside the 40-second cycle, under the same dependency
	/// wait.
	/// </summary>
	public void UpdatePassableValues()
	{
		FireValueUpdatedEvent();
	}

	/// <summary>
	/// Runs every registered callback synchronously in this frame and then flushes. The queues are
	/// applied only by AutoSave, so callbacks still sitting in addTargets are not run here and ones
	/// queued for removal still are.
	/// </summary>
	public void ForceSaveAll()
	{
		if (saveCallbacks == null)
		{
			saveCallbacks = new List<PrefsSaveCallback>();
		}
		foreach (var s in saveCallbacks)
		{
			s();
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Drops each queued callback once from saveCallbacks; List.Remove compares delegates by target
	/// and method and ignores one that is absent. While saveCallbacks is null the queue is kept for
	/// a later pass.
	/// </summary>
	private void DoRemoval()
	{
		if (removeTargets == null || saveCallbacks == null)
			return;

		foreach (var rt in removeTargets)
		{
			saveCallbacks.Remove(rt);
		}
		removeTargets.Clear();
	}

	/// <summary>
	/// Appends queued callbacks without checking for duplicates, so registering the same one twice
	/// makes it run twice per pass.
	/// </summary>
	private void DoAdding()
	{
		if (addTargets == null || saveCallbacks == null)
			return;

		foreach (var a in addTargets)
		{
			saveCallbacks.Add(a);
		}
		addTargets.Clear();
	}

	/// <summary>
	/// Stores true as 1 and false as 0, since PlayerPrefs has no bool type.
	/// </summary>
	private void SaveBoolAsInt(string name, bool value)
	{
		if (value)
		{
			PlayerPrefs.SetInt(name, 1);
		}
		else
		{
			PlayerPrefs.SetInt(name, 0);
		}
	}

	/// <summary>
	/// Any nonzero stored int reads as true; defaultValue applies only when the key is absent.
	/// Example: with nothing saved under soundon, LoadSoundSetting passes true, GetInt returns 1,
	/// and the result is true.
	/// </summary>
	private bool LoadIntAsBool(string name, bool defaultValue = false)
	{
		int result = 0;
		if (defaultValue)
		{
			result = PlayerPrefs.GetInt(name, 1);
		}
		else
		{
			result = PlayerPrefs.GetInt(name, 0);
		}

		return result != 0;
	}

	/// <summary>
	/// Invariant culture keeps the decimal point fixed, so 1234.5 is written as "1234.5" whatever
	/// the device locale, and LoadDoubleAsString parses it back with the same culture.
	/// </summary>
	private void SaveDoubleAsString(string name, double value)
	{
		PlayerPrefs.SetString(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	private double LoadDoubleAsString(string name, double defaultValue)
	{
		string result = PlayerPrefs.GetString(name, string.Empty);
		if (result == string.Empty)
			return defaultValue;
		else
			return Convert.ToDouble(result, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Only queues the callback. One registered during the 40-second wait is added at the end of
	/// the next pass and first runs on the pass after that. saveCallbacks is created here because
	/// DoAdding does nothing while it is null.
	/// </summary>
	public void RegisterForAutoSaving(PrefsSaveCallback psc)
	{
		if (saveCallbacks == null)
		{
			saveCallbacks = new List<PrefsSaveCallback>();
		}
		if (addTargets == null)
		{
			addTargets = new List<PrefsSaveCallback>();
		}
		addTargets.Add(psc);
	}

	/// <summary>
	/// A callback still waiting in addTargets is only taken out of that queue. Otherwise it is
	/// queued for removal and keeps running in saveCallbacks until the current or next pass ends.
	/// </summary>
	public void UnregisterForAutoSaving(PrefsSaveCallback psc)
	{
		if (saveCallbacks == null)
		{
			saveCallbacks = new List<PrefsSaveCallback>();
		}
		if (removeTargets == null)
		{
			removeTargets = new List<PrefsSaveCallback>();
		}
		// One still waiting to be added is only dropped from that queue.
		if (addTargets != null && addTargets.Remove(psc))
		{
			return;
		}
		removeTargets.Add(psc);
	}

	/// <summary>
	/// Pattern shared by the setters below: write the key, then flush at once unless instantSave is
	/// false, in which case the value reaches disk at a later PlayerPrefs.Save such as AutoSave's.
	/// </summary>
	public void SaveGameStatus(bool isNew, bool instantSave = true)
	{
		SaveBoolAsInt(newGameName, isNew);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadGameStatus()
	{
		return LoadIntAsBool(newGameName);
	}

	public void SaveSoundSetting(bool setting, bool instantSave = true)
	{
		SaveBoolAsInt(soundSettingName, setting);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public void SaveMusicSetting(bool setting, bool instantSave = true)
	{
		SaveBoolAsInt(musicSettingName, setting);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Sound and music read as on when never saved.
	/// </summary>
	public bool LoadSoundSetting()
	{
		return LoadIntAsBool(soundSettingName, true);
	}

	public bool LoadMusicSetting()
	{
		return LoadIntAsBool(musicSettingName, true);
	}

	/// <summary>
	/// Stored as text with the "F" fixed-point format, which uses the current culture's default
	/// decimal count and separator; the caller parses the text that LoadEnergyLevel returns.
	/// </summary>
	public void SaveEnergyLevel(double energy, bool instantSave = true)
	{
		PlayerPrefs.SetString(energyLevelName, energy.ToString("F"));
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public string LoadEnergyLevel()
	{
		// Returns "0" when nothing has been saved.
		return PlayerPrefs.GetString(energyLevelName, "0");
	}

	public void SaveEnergyPerSecondPassive(float energy, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(energyPerSecondPassiveName, energy);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadEnergyPerSecondPassive()
	{
		return PlayerPrefs.GetFloat(energyPerSecondPassiveName, 0);
	}

	public void SaveEnergyPerSecondFinalAdditive(float energy, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(energyPerSecondFinalAdditiveName, energy);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadEnergyPerSecondFinalAdditive()
	{
		return PlayerPrefs.GetFloat(energyPerSecondFinalAdditiveName, 0);
	}

	public void SaveEnergyCollected(float energy, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(totalEnergyCollectedName, energy);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadEnergyCollected()
	{
		return PlayerPrefs.GetFloat(totalEnergyCollectedName, 0);
	}

	public void SaveCurrentTaskId(int id, bool instantSave = true)
	{
		PlayerPrefs.SetInt(taskIdName, id);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public void SaveCurrentTaskProgress(float prog, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(taskProgressName, prog);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public void SaveCurrentTaskCriterion(float prog, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(taskCriterionName, prog);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public void SaveCurrentTaskRewardModifier(float m, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(taskRewardModifierName, m);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Returns -1 when no task id has been saved.
	/// </summary>
	public int LoadCurrentTaskId()
	{
		return PlayerPrefs.GetInt(taskIdName, -1);
	}

	public float LoadCurrentTaskProgress()
	{
		return PlayerPrefs.GetFloat(taskProgressName, 0);
	}

	public float LoadCurrentTaskCriterion()
	{
		return PlayerPrefs.GetFloat(taskCriterionName, 0);
	}

	/// <summary>
	/// Defaults to 1.0 rather than 0 when absent.
	/// </summary>
	public float LoadCurrentTaskRewardModifier()
	{
		return PlayerPrefs.GetFloat(taskRewardModifierName, 1.0f);
	}

	public void SaveAchievementStatus(string name, float progress, bool instantSave = true)
	{
		// The key is the prefix plus name, so the name "pump" reads and writes "achistatus_pump".
		PlayerPrefs.SetFloat(achievementStatusPrefix + name, progress);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadAchievementStatus(string name)
	{
		return PlayerPrefs.GetFloat(achievementStatusPrefix + name, 0);
	}

	public void SaveAchievementTempRewardStatus(string name, float remTime, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(tempAchiRewardDurationPrefix + name, remTime);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadAchievementTempRewardStatus(string name)
	{
		return PlayerPrefs.GetFloat(tempAchiRewardDurationPrefix + name, 0);
	}

	public void SaveItemLevel(string name, int ilevel, bool instantSave = true)
	{
		PlayerPrefs.SetInt(itemLevelPrefix + name, ilevel);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadItemLevel(string name)
	{
		return PlayerPrefs.GetInt(itemLevelPrefix + name, 0);
	}

	public void SaveItemEnhancementLevel(string name, int elevel, bool instantSave = true)
	{
		PlayerPrefs.SetInt(itemEnhancementLevelPrefix + name, elevel);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadItemEnhancementLevel(string name)
	{
		return PlayerPrefs.GetInt(itemEnhancementLevelPrefix + name, 0);
	}

	public void SaveItemGroupTopItemName(string itemGroupId, string itemName, bool instantSave = true)
	{
		PlayerPrefs.SetString(itemGroupTopActiveItemPrefix + itemGroupId, itemName);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public string LoadItemGroupTopItemName(string itemGroupId)
	{
		return PlayerPrefs.GetString(itemGroupTopActiveItemPrefix + itemGroupId, string.Empty);
	}

	public void SaveItemSetTempRewardStatus(string name, float remTime, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(itemSetTempRewardDurationPrefix + name, remTime);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadItemSetTempRewardStatus(string name)
	{
		return PlayerPrefs.GetFloat(itemSetTempRewardDurationPrefix + name, 0);
	}

	public void SaveBuildingLevel(string name, int blevel, bool instantSave = true)
	{
		PlayerPrefs.SetInt(buildingLevelPrefix + name, blevel);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadBuildingLevel(string name)
	{
		return PlayerPrefs.GetInt(buildingLevelPrefix + name, 0);
	}

	public void SaveBuildingEnhancementLevel(string name, int elevel, bool instantSave = true)
	{
		PlayerPrefs.SetInt(buildingEnhancementLevelPrefix + name, elevel);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadBuildingEnhancementLevel(string name)
	{
		return PlayerPrefs.GetInt(buildingEnhancementLevelPrefix + name, 0);
	}

	public void SaveLotteryBoxState(bool state, bool instantSave = true)
	{
		SaveBoolAsInt(lotteryBoxPresentName, state);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadLotteryBoxState()
	{
		return LoadIntAsBool(lotteryBoxPresentName);
	}

	public void SaveLotteryFreeWins(int count, bool instantSave = true)
	{
		PlayerPrefs.SetInt(lotteryFreeWinsName, count);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int	LoadLotteryFreeWins()
	{
		// GetInt without a default returns 0 for an absent key, as does the x-ray charge load
		// below.
		return PlayerPrefs.GetInt(lotteryFreeWinsName);
	}

	public void SaveLotteryTimeRemainder(float remainder, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(lotteryTimeRemainderName, remainder);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadLotteryTimeRemainder()
	{
		// Returns -1 when no remainder has been saved.
		return PlayerPrefs.GetFloat(lotteryTimeRemainderName, -1.0f);
	}

	public void SaveLotteryXrayCharges(int count, bool instantSave = true)
	{
		PlayerPrefs.SetInt(lotteryXRayChargesName, count);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadLotteryXrayCharges()
	{
		return PlayerPrefs.GetInt(lotteryXRayChargesName);
	}

	public void SaveSpecialModeProgress(int smProgress, bool instantSave = true)
	{
		PlayerPrefs.SetInt(specialModeProgressName, smProgress);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadSpecialModeProgress()
	{
		return PlayerPrefs.GetInt(specialModeProgressName, 0);
	}

	public void SaveSpecialModeRemainder(float smDurationLeft, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(specialModeRemainingDurationName, smDurationLeft);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadSpecialModeRemainder()
	{
		return PlayerPrefs.GetFloat(specialModeRemainingDurationName, 0);
	}

	public void SaveDoubleEnergyStatus(float status, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(doubleEnergyBoostStatusName, status);
		if(instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadDoubleEnergyStatus()
	{
		return PlayerPrefs.GetFloat(doubleEnergyBoostStatusName, 0);
	}

	public void SaveLogOffTime(double time, bool instantSave = true)
	{
		SaveDoubleAsString(turnOffTimeName, time);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public double LoadLogOffTime()
	{
		// Falls back to Timekeeper.defaultLogOffTime when nothing is stored.
		return LoadDoubleAsString(turnOffTimeName, Timekeeper.defaultLogOffTime);
	}

	public void SaveOfflineEpsLevel(float amount, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(offlineEPSName, amount);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadOfflineEpsLevel()
	{
		return PlayerPrefs.GetFloat(offlineEPSName, 0);
	}

	public void SaveConnectionStatus(bool status, bool instantSave = true)
	{
		SaveBoolAsInt(autoConnectToGoogleGS, status);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadConnectionStatus()
	{
		// Defaults to true when nothing is stored, as do the notification permission and rating
		// preferences below.
		return LoadIntAsBool(autoConnectToGoogleGS, true);
	}

	public void SaveLocalNotificationTime(double time, bool instantSave = true)
	{
		SaveDoubleAsString(localNotificationTimeName, time);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public double LoadLocalNotificationTime()
	{
		return LoadDoubleAsString(localNotificationTimeName, 0);
	}

	public void SaveLocalNotificationId(int id, bool instantSave = true)
	{
		PlayerPrefs.SetInt(localNotificationIdName, id);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadLocalNotificationId()
	{
		return PlayerPrefs.GetInt(localNotificationIdName, -1);
	}

	public void SaveNotificationPermissionStatus(bool status, bool instantSave = true)
	{
		SaveBoolAsInt(localNotificationAllowance, status);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadNotificationPermissionStatus()
	{
		return LoadIntAsBool(localNotificationAllowance, true);
	}

	public void SaveRatingStatus(bool status, bool instantSave = true)
	{
		SaveBoolAsInt(showRateWindowPreference, status);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadRatingStatus()
	{
		return LoadIntAsBool(showRateWindowPreference, true);
	}

	public void SavePotentialRateWindowCalls(int numofcalls, bool instantSave = true)
	{
		PlayerPrefs.SetInt(potentialRateWindowCalls, numofcalls);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadPotentialRateWindowCalls()
	{
		return PlayerPrefs.GetInt(potentialRateWindowCalls, 0);
	}

	public void SaveEnhancementState(bool state, string enhName, bool instantSave = true)
	{
		SaveBoolAsInt(enhancementStatePrefix + enhName, state);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public void SaveEnhancementType(bool type, string enhName, bool instantSave = true)
	{
		SaveBoolAsInt(enhancementTypePrefix + enhName, type);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public void SaveEnhancementDuration(float remTime, string enhName, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(enhancementDurationPrefix + enhName, remTime);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadEnhancementState(string enhName)
	{
		return LoadIntAsBool(enhancementStatePrefix + enhName);
	}

	public bool LoadEnhancementType(string enhName)
	{
		// An enhancement with no stored type reads as true; a missing duration in the next method
		// reads as -1.
		return LoadIntAsBool(enhancementTypePrefix + enhName, true);
	}

	public float LoadEnhancementDuration(string enhName)
	{
		return PlayerPrefs.GetFloat(enhancementDurationPrefix + enhName, -1.0f);
	}

	public void SaveInAppPurchaseState(bool state, string name, bool instantSave = true)
	{
		SaveBoolAsInt(inAppPurchaseStatePrefix + name, state);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadInAppPurchaseState(string name)
	{
		return LoadIntAsBool(inAppPurchaseStatePrefix + name);
	}

	public void SaveInAppFreeSampleState(bool state, string name, bool instantSave = true)
	{
		SaveBoolAsInt(inAppFreeSampleStatePrefix + name, state);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadInAppFreeSampleState(string name, bool defaultValue)
	{
		// The caller chooses the result for a product that was never saved.
		return LoadIntAsBool(inAppFreeSampleStatePrefix + name, defaultValue);
	}

	public void SaveMaxModifierLevel(string callerClassName, float modifier, bool instantSave = true)
	{
		// The key is the caller's string followed by the constant, so "Shop" gives
		// "Shopmodifiermaxname".
		PlayerPrefs.SetFloat(callerClassName + maxModifierName, modifier);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadMaxModifierLevel(string callerClassName)
	{
		return PlayerPrefs.GetFloat(callerClassName + maxModifierName, 0);
	}

	public void SaveBackgroundSwitcherStatus(string name, int state, bool instantSave = true)
	{
		PlayerPrefs.SetInt(bgSwitcherPrefix + name, state);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadBackgroundSwitcherStatus(string name)
	{
		return PlayerPrefs.GetInt(bgSwitcherPrefix + name, 0);
	}

	public void SaveAdsOffStatus(bool isOff, bool instantSave = true)
	{
		SaveBoolAsInt(doNotAllowAdsName, isOff);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public bool LoadAdsOffStatus()
	{
		return LoadIntAsBool(doNotAllowAdsName, false);
	}

	public void SaveBatteryCapacity(float energy, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(batteryCapacityName, energy);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadBatteryCapacity()
	{
		return PlayerPrefs.GetFloat(batteryCapacityName, 0);
	}

	public void SaveBatteryRate(float energy, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(batteryRateName, energy);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadBatteryRate()
	{
		return PlayerPrefs.GetFloat(batteryRateName, 0);
	}
	public void SaveBatteryChargeLevel(float energy, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(batteryChargeLevel, energy);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadBatteryChargeLevel()
	{
		return PlayerPrefs.GetFloat(batteryChargeLevel, 0);
	}

	public void SaveBatteryUpgradeLevel(string name, int level, bool instantSave = true)
	{
		PlayerPrefs.SetInt(batteryUpgradeLevelPrefix + name, level);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadBatteryUpgradeLevel(string name)
	{
		return PlayerPrefs.GetInt(batteryUpgradeLevelPrefix + name, 0);
	}

	public void SaveBatteryChargeRate(float energy, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(batteryChargeRate, energy);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadBatteryChargeRate()
	{
		return PlayerPrefs.GetFloat(batteryChargeRate, 0);
	}

	public void SaveFreeCyberelSuggestTimer(float timer, bool instantSave = true)
	{
		PlayerPrefs.SetFloat(freeCyberelSuggestTimer, timer);
		if (instantSave)
		{
			PlayerPrefs.Save();
		}
	}

	public float LoadFreeCyberelSuggestTimer()
	{
		// Returns 30 when nothing has been saved.
		return PlayerPrefs.GetFloat(freeCyberelSuggestTimer, 30);
	}

	/// <summary>
	/// Returns the previously stored date text and, by default, then overwrites it with today, so a
	/// second call on the same day returns today's date. With nothing stored it returns
	/// DateTime.MinValue formatted as a short date.
	/// </summary>
	public string LoadLastDoubleEnergyCheckDate(bool saveCurrent = true)
	{

		// Both this default and the saved value come from ToShortDateString, so anything compared
		// against the result must use the same current-culture format.
		string result = PlayerPrefs.GetString(lastDate, DateTime.MinValue.ToShortDateString());
		if (saveCurrent)
		{
			SaveDoubleEnergyCheckDate(DateTime.Today);
		}
		return result;
	}

	public void SaveDoubleEnergyCheckDate(DateTime date, bool save = true)
	{
		PlayerPrefs.SetString(lastDate, date.ToShortDateString());
		if (save)
		{
			PlayerPrefs.Save();
		}
	}

	public int LoadAvailableDoubleEnergyStacks()
	{
		// Returns -1 when nothing has been stored.
		return PlayerPrefs.GetInt(appliedStacks, -1);
	}

	public void SaveAvailableDoubleEnergyStacks(int stacks, bool save = true)
	{
		PlayerPrefs.SetInt(appliedStacks, stacks);
		if (save)
		{
			PlayerPrefs.Save();
		}
	}

	public int GetSessionNr()
	{
		return PlayerPrefs.GetInt(sessionNr, 0);
	}

	/// <summary>
	/// Adds one to the stored count at most once per instance and flushes immediately; for example,
	/// a stored 4 becomes 5, and later calls on the same instance leave it at 5.
	/// </summary>
	public void IncrementSessionNr()
	{
		if (!updatedSession) 
		{
			PlayerPrefs.SetInt (sessionNr, GetSessionNr () + 1);
			PlayerPrefs.Save ();
			updatedSession = true;
		}
	}

	/// <summary>
	/// The session counters here are only read and overwritten with the given value; no method in
	/// this class increments or resets them.
	/// </summary>
	public int GetSessionCyberelAdCount()
	{
		return PlayerPrefs.GetInt(sessionCyberelAds, 0);
	}

	public void SetSessionCyberelAdCount(int nr, bool instantSave = true)
	{
		PlayerPrefs.SetInt (sessionCyberelAds, nr);
		if (instantSave) 
		{
			PlayerPrefs.Save();
		}
	}

	public int GetSession2xAdCount()
	{
		return PlayerPrefs.GetInt(session2xAds, 0);
	}

	public void SetSession2xAdCount(int nr, bool instantSave = true)
	{
		PlayerPrefs.SetInt (session2xAds, nr);
		if (instantSave) 
		{
			PlayerPrefs.Save();
		}
	}

	public int GetSessionLotteryAdCount()
	{
		return PlayerPrefs.GetInt(sessionLotteryAds, 0);
	}

	public void SetSessionLotteryAdCount(int nr, bool instantSave = true)
	{
		PlayerPrefs.SetInt (sessionLotteryAds, nr);
		if (instantSave) 
		{
			PlayerPrefs.Save();
		}
	}

	public int GetSessionUpgradeAdCount()
	{
		return PlayerPrefs.GetInt(sessionUpgradeAds, 0);
	}

	public void SetSessionUpgradeAdCount(int nr, bool instantSave = true)
	{
		PlayerPrefs.SetInt (sessionUpgradeAds, nr);
		if (instantSave) 
		{
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Totals use keys separate from the session counts, so setting one leaves the other unchanged.
	/// </summary>
	public int GetTotalCyberelAdCount()
	{
		return PlayerPrefs.GetInt(totalCyberelAds, 0);
	}

	public void SetTotalCyberelAdCount(int nr, bool instantSave = true)
	{
		PlayerPrefs.SetInt (totalCyberelAds, nr);
		if (instantSave) 
		{
			PlayerPrefs.Save();
		}
	}

	public int GetTotal2xAdCount()
	{
		return PlayerPrefs.GetInt(total2xAds, 0);
	}

	public void SetTotal2xAdCount(int nr, bool instantSave = true)
	{
		PlayerPrefs.SetInt (total2xAds, nr);
		if (instantSave) 
		{
			PlayerPrefs.Save();
		}
	}

	public int GetTotalLotteryAdCount()
	{
		return PlayerPrefs.GetInt(totalLotteryAds, 0);
	}

	public void SetTotalLotteryAdCount(int nr, bool instantSave = true)
	{
		PlayerPrefs.SetInt (totalLotteryAds, nr);
		if (instantSave) 
		{
			PlayerPrefs.Save();
		}
	}
}
