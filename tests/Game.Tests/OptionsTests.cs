// Options, sound and music, game services, the rate popup and the small buttons (issues 10, 25).
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests : Play {
	/// <summary>
	/// Single throws unless the managers hold exactly one audio source, the music's.
	/// </summary>
	static AudioSource Music { get { return Scene.Managers.GetComponentsInChildren<AudioSource>().Single(); } }

	/// <summary>Only the row's button that changes the option is enabled: Off while it is on.</summary>
	static void AssertRowShows(string row, bool on) {
		// While the option is on, On is disabled and Off enabled; while it is off, the reverse.
		Assert.Equal(!on, Program.Find(row + "/On").GetComponent<UIButton>().isEnabled);
		Assert.Equal(on, Program.Find(row + "/Off").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void TheOptionsButtonOpensAndClosesTheWindowWithoutItsSocialAndCheatPanels() {
		Start();
		Tap("OptionsButton");
		Assert.NotNull(Program.Find("Options Window"));
		Assert.Equal("Game Services Connection:", Text("Connection/Label"));
		// Program.Find only finds active objects, so these panels exist but stay hidden.
		Assert.Null(Program.Find("SocialPanel"));
		Assert.Null(Program.Find("CheatPanel"));
		Tap("Close");
		Assert.Null(Program.Find("Options Window"));
	}

	[Fact]
	public void SoundAndMusicTogglesStopAndStartThemAndAreKept() {
		Start();
		Assert.True(Music.isPlaying);
		Tap("OptionsButton");
		AssertRowShows("Music", true);
		AssertRowShows("Sound", true);
		// The button of the current state changes nothing.
		Tap("Sound/On");
		Assert.True(SoundSetting.Instance.SoundOn);
		Tap("Music/Off");
		Assert.False(Music.isPlaying);
		AssertRowShows("Music", false);
		Tap("Sound/Off");
		Assert.False(SoundSetting.Instance.SoundOn);
		AssertRowShows("Sound", false);
		// A second tap on Off leaves sound off instead of toggling it back on.
		Tap("Sound/Off");
		Assert.False(SoundSetting.Instance.SoundOn);
		Tap("Close");
		// After the window's 1.1 s close, a wheel tap would normally play a click, but with sound
		// off no "Audio: " object is created.
		Wait(1.1f);
		Tap("Wheel");
		Assert.DoesNotContain(Engine.SceneObjects, g => g.name.StartsWith("Audio: "));

		// Restart quits and starts again, so both choices come back from the saved prefs.
		Restart();
		Assert.False(SoundSetting.Instance.SoundOn);
		Assert.False(Music.isPlaying);
		Tap("OptionsButton");
		AssertRowShows("Music", false);
		AssertRowShows("Sound", false);
		Tap("Music/On");
		Tap("Sound/On");
		Assert.True(Music.isPlaying);
		AssertRowShows("Music", true);
		AssertRowShows("Sound", true);
		Tap("Close");
		// Closing plays the click now that sound is back on.
		Assert.Contains(Engine.SceneObjects, g => g.name == "Audio: Sounds/Click");
	}

	[Fact]
	public void NotificationsAndGameServicesTogglesAreKept() {
		Start();
		// The 5.1 s wait gives the start time to connect the game services.
		Wait(5.1f);
		// The start connects the game services, as the player left them on.
		Assert.True(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected);
		Tap("OptionsButton");
		Tap("Connection/Off");
		Assert.False(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected);
		AssertRowShows("Connection", false);
		AssertRowShows("Notifications", true);
		// On while already on changes nothing, so only the following Off switches notifications
		// off.
		Tap("Notifications/On");
		Tap("Notifications/Off");
		Assert.False(Scene.Managers.GetComponent<LocalNotificationController>().AllowNotifications);
		AssertRowShows("Notifications", false);

		// Initialize connects on every start; the kept choice shows in the toggle.
		Restart();
		Wait(5.1f);
		// The saved choice stays off even though every start connects again.
		Assert.False(PlayerData.Instance.LoadConnectionStatus());
		Tap("OptionsButton");
		AssertRowShows("Connection", false);
		Assert.False(Scene.Managers.GetComponent<LocalNotificationController>().AllowNotifications);
		AssertRowShows("Notifications", false);
	}

	[Fact]
	public void TheRatePopupOpensOnTheThirdStartAndItsNoIsKept() {
		Start();
		Wait(1f);
		Restart();
		Wait(1f);
		Assert.Null(Program.Find("Rate Screen"));
		Restart();
		Wait(1f);
		// The first Start and two Restarts make three starts, and the third shows the popup.
		Assert.NotNull(Program.Find("Rate Screen"));
		Tap("Never");
		Assert.Null(Program.Find("Rate Screen"));
		// After Never, three more starts still show no popup.
		for (int i = 0; i < 3; i++) { Restart(); Wait(1f); }
		Assert.Null(Program.Find("Rate Screen"));
	}

	[Fact]
	public void TheRatePopupOkClosesItForGood() {
		// Each Restart is a start of its own, so three of them reach the popup's third start.
		for (int i = 0; i < 3; i++) { Restart(); Wait(1f); }
		Tap("Rate");
		// The Rate button's prompt goes to the captured console.
		Assert.Contains("Rate us?", output.ToString());
		Assert.Null(Program.Find("Rate Screen"));
		Assert.False(RatePopupController.ShouldShow);
	}

	[Fact]
	public void TheRatePopupsCloseButtonPutsItOffUntilLater() {
		for (int i = 0; i < 3; i++) { Restart(); Wait(1f); }
		Tap("Close");
		Assert.Null(Program.Find("Rate Screen"));
		// Close only puts it off: three more starts bring the popup back.
		for (int i = 0; i < 3; i++) { Restart(); Wait(1f); }
		Assert.NotNull(Program.Find("Rate Screen"));
	}

	[Fact]
	public void TheSmallButtonsDoWhatTheirCodeSays() {
		Start();
		Tap("OptionsButton");
		Tap("MoreGames");
		// More Games logs the address it opens to the captured console.
		Assert.Contains("OpenURL https://example.com/more-games", output.ToString());
		Tap("Twitter");
		Assert.Contains("Tweeting button pressed...", output.ToString());
		Assert.Contains(Engine.SceneObjects, g => g.name == "Audio: Sounds/Click");
	}
}
