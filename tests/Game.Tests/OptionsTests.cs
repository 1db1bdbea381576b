// Options, sound and music, game services, the rate popup and the small buttons (issue 10).
using System.Linq;
using UnityEngine;
using Xunit;

public class OptionsTests : Play {
	static AudioSource Music { get { return Scene.Managers.GetComponentsInChildren<AudioSource>().Single(); } }

	[Fact]
	public void TheOptionsButtonOpensAndClosesTheWindowWithoutItsSocialAndCheatPanels() {
		Start();
		Tap("OptionsButton");
		Assert.NotNull(Program.Find("Options Window"));
		Assert.Equal("Game Services Connection:", Text("Connection/Label"));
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
		Tap("Music/Off");
		Assert.False(Music.isPlaying);
		Tap("Sound/Off");
		Assert.False(SoundSetting.Instance.SoundOn);
		Tap("Close");
		Wait(1.1f);
		Tap("Wheel");
		Assert.DoesNotContain(Engine.SceneObjects, g => g.name.StartsWith("Audio: "));

		Restart();
		Assert.False(SoundSetting.Instance.SoundOn);
		Assert.False(Music.isPlaying);
		Tap("OptionsButton");
		Tap("Music/On");
		Tap("Sound/On");
		Assert.True(Music.isPlaying);
		Tap("Close");
		Assert.Contains(Engine.SceneObjects, g => g.name == "Audio: Sounds/Click");
	}

	[Fact]
	public void NotificationsAndGameServicesTogglesAreKept() {
		Start();
		Wait(5.1f);
		// The start connects the game services, as the player left them on.
		Assert.True(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected);
		Tap("OptionsButton");
		Tap("Connection/Off");
		Assert.False(SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.IsConnected);
		Assert.False(Program.Find("Connection/Off").GetComponent<UIButton>().isEnabled);
		Tap("Notifications/Off");
		Assert.False(Scene.Managers.GetComponent<LocalNotificationController>().AllowNotifications);

		// Initialize connects on every start; the kept choice shows in the toggle.
		Restart();
		Wait(5.1f);
		Assert.False(PlayerData.Instance.LoadConnectionStatus());
		Tap("OptionsButton");
		Assert.True(Program.Find("Connection/On").GetComponent<UIButton>().isEnabled);
		Assert.False(Scene.Managers.GetComponent<LocalNotificationController>().AllowNotifications);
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
		Assert.NotNull(Program.Find("Rate Screen"));
		Tap("Never");
		Assert.Null(Program.Find("Rate Screen"));
		for (int i = 0; i < 3; i++) { Restart(); Wait(1f); }
		Assert.Null(Program.Find("Rate Screen"));
	}

	[Fact]
	public void TheRatePopupOkClosesItForGood() {
		for (int i = 0; i < 3; i++) { Restart(); Wait(1f); }
		Tap("Rate");
		Assert.Contains("Rate us?", output.ToString());
		Assert.Null(Program.Find("Rate Screen"));
		Assert.False(RatePopupController.ShouldShow);
	}

	[Fact]
	public void TheSmallButtonsDoWhatTheirCodeSays() {
		Start();
		Tap("OptionsButton");
		Tap("MoreGames");
		Assert.Contains("OpenURL https://example.com/more-games", output.ToString());
		Tap("Twitter");
		Assert.Contains("Tweeting button pressed...", output.ToString());
		Assert.Contains(Engine.SceneObjects, g => g.name == "Audio: Sounds/Click");
	}
}
