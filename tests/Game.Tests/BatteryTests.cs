// The battery, energy earned while away, and notifications (issue 8).
using System.Linq;
using UnityEngine;
using Xunit;

public class BatteryTests : Play {
	static BatteryController Battery { get { return BatteryController.Instance; } }
	static UM_NotificationController.Scheduled LastNotification { get { return UM_NotificationController.Instance.scheduled.Last(); } }

	[Fact]
	public void TheBatteryChargesAtItsRateAndKeepsItsStateAcrossARestart() {
		Start();
		Wait(60f);
		// At 1/60 a second, 60 s charge 1 unit, and the bar shows 1 of the 30 of capacity.
		Assert.Equal(1f, Battery.CurrentAmount, 1);
		Assert.Equal(1f / 30f, Program.Find("BatteryBar").GetComponent<UIProgressBar>().value, 2);
		Restart();
		Assert.Equal(1f, Battery.CurrentAmount, 1);
		Assert.Equal(30f, Battery.Capacity);
		Assert.Equal(1f / 60f, Battery.ChargeRate, 5);
		// 1800 s at 1/60 would add 30 more, but the charge stops at the 30 of capacity.
		Wait(1800f);
		Assert.Equal(30f, Battery.CurrentAmount);
	}

	[Fact]
	public void TheBatteryWindowClaimsTheChargeAndSellsUpgrades() {
		Start();
		Wait(120f);
		Tap("BatteryButton");
		Assert.Equal("of 30", Text("Capacity"));
		Tap("ClaimBattery");
		// 120 s charged about 2 units, and claiming pays them as about 2 energy and empties the
		// battery.
		Assert.InRange(Energy, 1.8f, 2.1f);
		Assert.Equal(0f, Battery.CurrentAmount, 2);

		Tap("CapacityRow");
		Assert.Equal("0", Text("CapacityRow/Level"));
		EnergyManager.Instance.AddEnergy(50f);
		// The first tap, with about 2 energy, left the level at 0; with 50 more the upgrade is
		// bought, capacity becomes 60 and the energy falls back to about 2, so it cost 50.
		Tap("CapacityRow");
		Assert.Equal("1", Text("CapacityRow/Level"));
		Assert.Equal("of 60", Text("Capacity"));
		Assert.InRange(Energy, 1.8f, 2.1f);
		Restart();
		Assert.Equal(60f, Battery.Capacity);
		Assert.Equal(1, Battery.availableUpgrades[0].Level);
	}

	/// <summary>A start after 100 s away with 2 energy a second at log-off.</summary>
	void StartAfterTimeAway() {
		Start();
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(2f);
		Engine.Quit();
		// The log-off time is set 100 s back, so the next Start counts 100 s away at 2 energy a
		// second.
		PlayerData.Instance.SaveLogOffTime(Timekeeper.GetCurrentLocalTime() - 100);
		Start();
		Wait(0.1f);
	}

	[Fact]
	public void TimeAwayChargesTheBatteryAndItsEnergyIsOfferedAndPaidOnAccepting() {
		StartAfterTimeAway();
		// 100 s away at 1/60 charge about 1.67 units, and the offer is about 200 energy, 100 s at
		// 2 a second.
		Assert.Equal(100f / 60f, Battery.CurrentAmount, 1);
		Assert.Equal(100f / 60f / 30f, Program.Find("BatteryBar").GetComponent<UIProgressBar>().value, 2);
		Assert.InRange(float.Parse(Text("Amount")), 195f, 205f);
		float before = Energy;
		Tap("Accept");
		Assert.InRange(Energy - before, 195f, 205f);
		Assert.Null(Program.Find("Passive Energy Window"));
	}

	[Fact]
	public void AWatchedVideoPaysTheBonusAndSaysSo() {
		StartAfterTimeAway();
		float before = Energy;
		Tap("WatchAd");
		Wait(0.1f);
		// The watched video pays about 400, twice the offer.
		Assert.InRange(Energy - before, 390f, 410f);
		Assert.EndsWith("extra energy!", Text("Passive Energy Reward Pop Up/Message"));
		Tap("OK");
		Assert.Null(Program.Find("Passive Energy Reward Pop Up"));
	}

	[Fact]
	public void WithNoVideoTheNoInternetPopupOpens() {
		StartAfterTimeAway();
		UseUpTheVideo();
		Tap("WatchAd");
		Assert.NotNull(Program.Find("No Internet Popup"));
		Tap("OK");
		Assert.Null(Program.Find("No Internet Popup"));
		Assert.NotNull(Program.Find("Passive Energy Window"));
	}

	[Fact]
	public void TheBatteryFullNotificationIsScheduledAndReplaced() {
		Start();
		Wait(1f);
		UM_NotificationController.Scheduled full = LastNotification;
		Assert.Equal("The battery is full!", full.message);
		// The battery-full notice fires about 1800 s out, the time to fill 30 at 1/60 from empty.
		Assert.InRange((full.fireTime - System.DateTime.Now).TotalSeconds, 1790, 1800);
		// 41 s later that notice has been removed and a new battery-full notice is the last one
		// scheduled.
		Wait(41f);
		Assert.DoesNotContain(UM_NotificationController.Instance.scheduled, n => n.id == full.id);
		Assert.Equal("The battery is full!", LastNotification.message);
	}

	[Fact]
	public void NearlyFullSchedulesAReminderAndTurningNotificationsOffStopsThem() {
		Start();
		Engine.Quit();
		// A charge of 29.5 leaves 0.5 to fill, 30 s at 1/60, so after a one-second wait the
		// reminder fires 25 to 30 s out.
		PlayerData.Instance.SaveBatteryChargeLevel(29.5f);
		Start();
		Wait(1f);
		Assert.Contains(LastNotification.message, Scene.Managers.GetComponent<LocalNotificationController>().android_messages);
		Assert.InRange((LastNotification.fireTime - System.DateTime.Now).TotalSeconds, 25, 30);

		int count = UM_NotificationController.Instance.scheduled.Count;
		Scene.Managers.GetComponent<LocalNotificationController>().AllowNotifications = false;
		// Turning notifications off removes one scheduled notice, and no new one comes in the next
		// 41 s.
		Assert.Equal(count - 1, UM_NotificationController.Instance.scheduled.Count);
		Wait(41f);
		Assert.Equal(count - 1, UM_NotificationController.Instance.scheduled.Count);
	}
}
