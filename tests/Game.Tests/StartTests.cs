// The start (issues 4, 24, 28): the loading screen, the host's first command, launch, tapping the
// wheel, passive income, saving, the back key and the log-off time.
using System;
using System.IO;
using SA.Analytics.Google;
using UnityEngine;
using Xunit;

public class StartTests : Play {
	[Fact]
	public void LaunchRunsEveryScriptAndCountsOnlyTheFirstLaunchAsNew() {
		Start();
		// Six seconds lets every script's start-up work run.
		Wait(6f);
		Assert.DoesNotContain("Exception", output.ToString());
		Assert.Contains("EVENT game_run/launched/1", Manager.Client.sent);
		Assert.True(GameStatus.Instance.IsNewGameSession());

		Restart();
		Assert.False(GameStatus.Instance.IsNewGameSession());
		// The launch count in the analytics event goes up with each start.
		Assert.Contains("EVENT game_run/launched/2", Manager.Client.sent);
	}

	[Fact]
	public void TheLoadingScreenLoadsTheMainSceneOnceItsDelayHasPassed() {
		Start(Scene.BuildLoading);
		// After half a second the loading scene is still up and the main scene's managers do not
		// exist yet.
		Wait(0.5f);
		Assert.Null(GameObject.Find("Managers"));
		Wait(0.5f);
		Assert.Null(GameObject.Find("Loading"));
		Tap("Wheel");
		// One tap on the wheel shows that the main scene is live.
		Assert.Equal("1", Text("EnergyLabel"));
	}

	[Fact]
	public void TheHostsFirstCommandFindsTheMainSceneStartedAndTheStoreAnswered() {
		// An empty builder leaves the scene empty, so Program.Main builds its own.
		Start(() => { });
		// http_proxy is kept so it can be put back after Main returns.
		string proxy = Environment.GetEnvironmentVariable("http_proxy");
		Console.SetIn(new StringReader("tap InAppsButton\nshow\nquit\n"));
		Program.Main(new string[0]);
		Environment.SetEnvironmentVariable("http_proxy", proxy);
		// The show command lists the No Ads row, so the store had already filled the boosts window
		// before the host's first command.
		Assert.Contains("Boosts Window/Grid/InAppRow(Clone)/Name: \"No Ads\"", output.ToString());
	}

	[Fact]
	public void TappingTheWheelAddsEnergyPerClickWithTextAndSound() {
		Start();
		Tap("Wheel");
		Tap("Wheel");
		Assert.Equal(2f, Energy);
		Assert.Equal("2", Text("EnergyLabel"));
		// Each tap leaves a floating "+1" text.
		Assert.Contains(Engine.SceneObjects, g => g.activeSelf && g.GetComponent<TextMesh>() != null && g.GetComponent<TextMesh>().text == "+1");
		Assert.Contains(Engine.SceneObjects, g => g.name == "Audio: Sounds/Click" && g.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void NoClickSoundWhenSoundIsOff() {
		Start();
		SoundSetting.Instance.SwitchSoundState(false);
		Tap("Wheel");
		// With sound off the tap still adds energy; only the click is missing.
		Assert.Equal(1f, Energy);
		Assert.DoesNotContain(Engine.SceneObjects, g => g.name == "Audio: Sounds/Click");
	}

	[Fact]
	public void PassiveIncomeIsAddedFiveTimesASecond() {
		Start();
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(10f);
		Wait(0.2f);
		// Ten per second, added five times a second, gives 2 after 0.2 s and 10 after a full
		// second.
		Assert.Equal(2f, Energy, 3);
		Wait(0.8f);
		Assert.Equal(10f, Energy, 3);
		Assert.Equal("10.0 Energy per second", Text("EPSLabel"));
	}

	[Fact]
	public void AutosaveAndQuitKeepTheEnergyForTheNextStart() {
		Start();
		Tap("Wheel");
		Wait(41f);
		// The autosave within 41 s stores the energy as a string with two decimals.
		Assert.Equal("1.00", PlayerPrefs.GetString("energylevel"));
		Tap("Wheel");
		// The second tap is not autosaved yet, so 2 must come from the save made on quit.
		Restart();
		Assert.Equal(2f, Energy);
		Assert.Equal("2", Text("EnergyLabel"));
	}

	[Fact]
	public void PauseSavesTheEnergy() {
		Start();
		Tap("Wheel");
		// Pausing writes the prefs file straight away, without waiting for the autosave.
		Engine.Pause(true);
		Assert.Contains("\"energylevel\": \"1.00\"", SavedPrefs);
	}

	[Fact]
	public void BackKeyOpensTheQuitPopupAndClosesItFirst() {
		Start();
		Escape();
		Assert.NotNull(Program.Find("Quit Prompt"));
		// An open popup switches the other controls off.
		Tap("Wheel");
		Assert.Equal(0f, Energy);
		Escape();
		Assert.Null(Program.Find("Quit Prompt"));
		Tap("Wheel");
		Assert.Equal(1f, Energy);
		Escape();
		Tap("No");
		Assert.Null(Program.Find("Quit Prompt"));
		Assert.False(Engine.QuitRequested);
	}

	[Fact]
	public void QuitPopupYesSavesTheServerLogOffTimeAndQuits() {
		Start();
		Wait(1f);
		Escape();
		Tap("Yes");
		Wait(10f);
		Assert.True(Engine.QuitRequested);
		// No frame runs once the game has quit.
		Assert.InRange(Time.time, 1f, 4f);
		double saved = Singleton<PlayerData>.Instance.LoadLogOffTime();
		// The saved log-off time lies within the last minute of epoch time.
		Assert.InRange(saved, PlayerData.TimeSinceEpoch() - 60, PlayerData.TimeSinceEpoch() + 1);
		Assert.True(Timekeeper.Instance.TimeSinceEpoch > 0);
	}

	[Fact]
	public void WithTheTimeServerDownTheServerTimeIsUnknown() {
		// The server is down for the whole start and comes back when the using block ends.
		using (TimeServerDown()) {
			Start();
			Wait(1f);
			Engine.Quit();
		}
		Assert.Equal(-1, Timekeeper.Instance.TimeSinceEpoch);
		Assert.Contains("Unexpected value returned when trying to access server time", output.ToString());
		// The local estimate saved before the request stands: with no server time the gap is -1.
		Assert.InRange(Singleton<PlayerData>.Instance.LoadLogOffTime(), Timekeeper.GetCurrentLocalTime() - 60, Timekeeper.GetCurrentLocalTime() + 2);

		// Once the server has answered, a periodic save that it does not answer keeps the estimate too.
		Start();
		Wait(1f);
		// Here the server is down only during the 60 s wait, after it had already answered once.
		using (TimeServerDown()) { Wait(60f); }
		Assert.InRange(Singleton<PlayerData>.Instance.LoadLogOffTime(), Timekeeper.GetCurrentLocalTime() - 60, Timekeeper.GetCurrentLocalTime() + 2);
	}
}
