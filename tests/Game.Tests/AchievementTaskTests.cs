// Achievements and tasks (issue 6).
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTaskTests : Play {
	/// <summary>
	/// Scene.Managers is read on every call, so after a Restart this finds the AchievementManager
	/// that the managers object then holds.
	/// </summary>
	static Achievement Achievement(string name) { return Scene.Managers.GetComponent<AchievementManager>().GetAchievementByName(name); }

	void TapWheel(int times) { for (int i = 0; i < times; i++) { Tap("Wheel"); } }

	[Fact]
	public void AClicksAchievementCompletesWithAToastAndItsEnhancementAndIsKept() {
		Start();
		Wait(1f);
		TapWheel(9);
		Assert.False(Achievement("Clicker").Completed);
		Assert.Equal(1f, EnergyManager.Instance.energyPerClick);
		Tap("Wheel");
		Assert.True(Achievement("Clicker").Completed);
		Assert.Equal("Click the hamster 10 times", Text("Achievement Toast/Description"));
		Assert.Equal(2f, EnergyManager.Instance.energyPerClick);
		// The toast is gone 4 s later, while the completion and the doubled click value are still
		// there after the Restart.
		Wait(4f);
		Assert.Null(Program.Find("Achievement Toast"));

		Restart();
		Wait(1f);
		Assert.True(Achievement("Clicker").Completed);
		Assert.Equal(2f, EnergyManager.Instance.energyPerClick);
	}

	[Fact]
	public void SeveralCompletionsQueueTheirToasts() {
		Start();
		Wait(1f);
		EnergyManager.Instance.AddEnergy(100f);
		Wait(1.1f);
		// Energy and energy collected both complete; the toasts come one after another.
		Assert.True(Achievement("Rich").Completed);
		Assert.True(Achievement("Collector").Completed);
		string first = Text("Achievement Toast/Description");
		// 3.1 s later the toast shows another description, so the second completion's toast has
		// followed the first.
		Wait(3.1f);
		Assert.NotEqual(first, Text("Achievement Toast/Description"));
	}

	[Fact]
	public void EnergyPerSecondTaskAndMetaAchievementsAdvanceFromPlay() {
		Start();
		Wait(1f);
		// A passive income of 1 a second completes Producer at once, with no frame run.
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(1f);
		Assert.True(Achievement("Producer").Completed);
		TapWheel(10);
		Wait(1.1f);
		// Ten taps complete Clicker, yet Completionist stays open until the 100 energy has also
		// completed the energy achievements, as in the test above.
		Assert.False(Achievement("Completionist").Completed);
		EnergyManager.Instance.AddEnergy(100f);
		Wait(1.1f);
		Assert.True(Achievement("Completionist").Completed);
	}

	[Fact]
	public void TheAchievementsWindowListsThemTwoToARowWithCurrentProgress() {
		Start();
		Wait(1f);
		Tap("AchievementsButton");
		AchievementGridItem[] rows = Program.Find("Normal/Grid").GetComponentsInChildren<AchievementGridItem>();
		// Seven achievements two to a row make four rows, so the last row's right half is hidden.
		Assert.Equal(4, rows.Length);
		Assert.Same(rows[1], rows[0].bottomNeighbour);
		Assert.False(rows[3].rightHalf.activeSelf);
		// The first row's left entry counts wheel taps toward 10, so it moves from 0/10 to 3/10
		// and then reads Completed.
		Assert.Equal("0/10", rows[0].leftProgress.text);
		// The window is kept between opens; its rows show the progress made meanwhile.
		Tap("Close");
		TapWheel(3);
		Tap("AchievementsButton");
		Assert.Equal("3/10", rows[0].leftProgress.text);
		Tap("Close");
		TapWheel(7);
		Tap("AchievementsButton");
		Assert.Equal("Total: 1/7 completed", Text("Total/Label"));
		Assert.Equal("Completed", rows[0].leftProgress.text);
	}

	[Fact]
	public void AnUnlockThatTheServiceReportsCompletesTheAchievement() {
		Start(() => {
			// The setup builds the scene and then ties Clicker to the service's achievement id 7.
			Scene.Build();
			Achievement clicker = Scene.Managers.GetComponent<AchievementManager>().availableAchievements.First(a => a.name == "Clicker");
			clicker.isTelviViaAchievment = true;
			clicker.telviViaId = 7;
		});
		Wait(1f);
		// Reporting id 7 as unlocked completes Clicker with no taps and shows the same toast a
		// tenth tap would.
		Scene.Managers.GetComponent<AchievementManager>().CheckTelviViaAchiStatus(7, true);
		Assert.True(Achievement("Clicker").Completed);
		Assert.Equal("Click the hamster 10 times", Text("Achievement Toast/Description"));
	}

	/// <summary>A start whose current task is the scene's task of that index.</summary>
	void StartWithTask(int index) {
		Start();
		// The task index and zero progress are saved between a Quit and a new Start, so the second
		// run opens on that task with nothing done.
		Engine.Quit();
		PlayerData.Instance.SaveCurrentTaskId(index);
		PlayerData.Instance.SaveCurrentTaskProgress(0f);
		Start();
	}

	[Fact]
	public void TheTaskLineFollowsEachCriterionAndSurvivesARestart() {
		StartWithTask(0);
		// Task 0 asks for five clicks: two taps leave three, and that progress is still there
		// after Restart.
		Assert.Equal("Task: 5 clicks left", Text("TaskLabel"));
		TapWheel(2);
		Assert.Equal("Task: 3 clicks left", Text("TaskLabel"));
		Restart();
		Assert.Equal("Task: 3 clicks left", Text("TaskLabel"));

		// Task 4 reads 10 energy left once the Cap upgrade has been bought out of the 100 energy
		// given.
		StartWithTask(4);
		EnergyManager.Instance.AddEnergy(100f);
		Tap("UpgradesButton");
		Tap("Cap");
		Assert.Equal("Task: 10 energy left", Text("TaskLabel"));

		// Task 5 completes on buying the Generator building, and the tasks option in the menu
		// switches on its TweenColor.
		StartWithTask(5);
		EnergyManager.Instance.AddEnergy(100f);
		Tap("UpgradesButton");
		Tap("BuildingsTab");
		Tap("Generator");
		Assert.Equal("Task: Completed.", Text("TaskLabel"));
		Assert.True(Scene.Managers.GetComponent<TaskManager>().uiController.MenuOptionObject.GetComponent<TweenColor>().enabled);
	}

	[Fact]
	public void ClaimingACompleteTaskPaysOverTwoSecondsAndPicksTheNext() {
		StartWithTask(0);
		TapWheel(5);
		// The complete task blinks: the task line's colour keeps changing past its first pass.
		UILabel line = Program.Find("TaskLabel").GetComponent<UILabel>();
		Wait(1.5f);
		Color blinking = line.color;
		Assert.NotEqual(Color.white, blinking);
		Assert.NotEqual(Color.white, Program.Find("TasksButton").GetComponent<UISprite>().color);
		Wait(0.3f);
		Assert.NotEqual(blinking, line.color);
		Tap("TasksButton");
		// One second after Claim, the payout has added more than 1 but less than the full 50.
		float before = Energy;
		Tap("Claim");
		Wait(1f);
		Assert.InRange(Energy, before + 1f, before + 49f);
		// Fifty steps of 0.04 s take two frames each at 30 frames a second.
		Wait(3f);
		// The 1 energy per second that the task also pays runs meanwhile.
		Assert.InRange(Energy, before + 50f, before + 54f);
		Assert.Equal(1f, EnergyManager.Instance.PeriodicEnergyBonus, 3);
		Assert.True(Achievement("Worker").Completed);
		Assert.DoesNotContain("Completed", Text("TaskLabel"));
		// The next task does not blink.
		Wait(1f);
		Assert.Equal(Color.white, line.color);
		Assert.Equal(Color.white, Program.Find("TasksButton").GetComponent<UISprite>().color);
		// The next task's reward modifier is worked out and kept for its restarts.
		Assert.Contains("\"curtaskrewmodifier\"", SavedPrefs);
	}

	[Fact]
	public void PausingDuringAPayoutPaysTheRestAndTheBatteryReschedulesItsNoticeAgain() {
		StartWithTask(0);
		TapWheel(5);
		Tap("TasksButton");
		float before = Energy;
		Tap("Claim");
		Wait(0.5f);
		// Pausing and resuming half a second into the payout brings the energy straight to the
		// full 50 more, with no Wait in between.
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.Equal(before + 50f, Energy, 1);
		Wait(3.1f);
		// The last scheduled notice is noted after the payout; buying the Generator must schedule
		// one with another id.
		int id = UM_NotificationController.Instance.scheduled.Last().id;
		Tap("Close");
		Tap("UpgradesButton");
		Tap("BuildingsTab");
		Tap("Generator");
		Assert.NotEqual(id, UM_NotificationController.Instance.scheduled.Last().id);
	}

	[Fact]
	public void ClaimingAnUnfinishedTaskShowsTheWrongTimePopup() {
		StartWithTask(0);
		Tap("TasksButton");
		// Task 0 has had no taps, so Claim opens WrongTime, pays nothing, and the popup closes
		// itself within 3.1 s.
		Tap("Claim");
		Assert.NotNull(Program.Find("WrongTime"));
		Assert.Equal(0f, Energy);
		Wait(3.1f);
		Assert.Null(Program.Find("WrongTime"));
	}
}
