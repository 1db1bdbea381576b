// Super mode with the spaceship's hamster, the x2 boost, the free booster and the scenery (issues 9,
// 23, 25).
using System.Linq;
using UnityEngine;
using Xunit;

public class SuperModeTests : Play {
	/// <summary>
	/// The toggle is taken from the script pool on each read, so it follows the rebuilt scene.
	/// </summary>
	static SuperModeToggle Toggle { get { return ScriptPool.GetInstance().superModeToggle; } }
	static AudioSource Music { get { return Scene.Managers.GetComponentsInChildren<AudioSource>().Single(); } }

	void TapWheel(int times) { for (int i = 0; i < times; i++) { Tap("Wheel"); } }

	[Fact]
	public void ProgressFromTapsAndTimeStartsSuperModeUntilItsTimeIsUp() {
		Start();
		Wait(5.1f);
		TapWheel(74);
		// 74 taps after the 5.1 s wait give exactly half, while in the restart test 75 taps
		// without the wait do, so the waiting adds some progress too.
		Assert.Equal(0.5f, Toggle.GetNormalizedProgress());
		TapWheel(74);
		// 148 taps are not enough; one more tap and two seconds start super mode.
		Assert.False(Toggle.IsSuperModeActive);
		Tap("Wheel");
		Wait(2f);
		Assert.True(Toggle.IsSuperModeActive);
		Assert.NotNull(Program.Find("SpaceBackground"));
		Assert.Equal("Music/Space", Music.clip.name);
		float energy = Energy;
		Tap("Wheel");
		// In super mode the wheel gives no energy.
		Assert.Equal(energy, Energy);

		Tap("Spaceship");
		// The spaceship pays three times the energy per click, and its floating text shows the
		// same figure.
		Assert.Equal(energy + 3f * EnergyManager.Instance.energyPerClick, Energy);
		Assert.Contains(Engine.SceneObjects, g => g.activeSelf && g.GetComponent<TextMesh>() != null && g.GetComponent<TextMesh>().text == "+" + 3f * EnergyManager.Instance.energyPerClick);

		// 21 s later super mode is over.
		Wait(21f);
		Assert.False(Toggle.IsSuperModeActive);
		Assert.Null(Program.Find("SpaceBackground"));
		Assert.Equal("Music/Main", Music.clip.name);
		// Progress has started again from nearly zero.
		Assert.InRange(Toggle.GetNormalizedProgress(), 0f, 0.02f);
	}

	[Fact]
	public void TheSpaceshipsHamsterWearsTheHatBoughtAndChangesWithIt() {
		Start();
		// 200 energy covers two Caps and a Helmet.
		EnergyManager.Instance.AddEnergy(200f);
		Tap("UpgradesButton");
		Tap("Cap");
		Tap("UpgradesButton");
		// 150 taps and 3 s start super mode, which brings the spaceship's hamster.
		TapWheel(150);
		Wait(3f);
		Assert.Contains("Spaceship/Ship/Hamster/Head/Cap_SMA: [Clothing/Cap]", Program.Show());
		Tap("UpgradesButton");
		Tap("Cap");
		Tap("Helmet");
		string screen = Program.Show();
		Assert.Contains("Spaceship/Ship/Hamster/Head/Helmet_SMA: [Clothing/Helmet]", screen);
		// Buying the Helmet replaces the Cap on the spaceship's hamster rather than adding to it.
		Assert.DoesNotContain("Cap_SMA", screen);
	}

	[Fact]
	public void ProgressAndTheRemainingTimeSurviveARestart() {
		Start();
		TapWheel(75);
		Restart();
		// Progress from 75 taps is kept across the restart.
		Assert.Equal(0.5f, Toggle.GetNormalizedProgress());
		TapWheel(75);
		// 12 s in, the restart, then 1 s and 10 s more: super mode outlives the restart but still
		// ends on its original schedule.
		Wait(12f);
		Assert.True(Toggle.IsSuperModeActive);
		Restart();
		Wait(1f);
		Assert.True(Toggle.IsSuperModeActive);
		Wait(10f);
		Assert.False(Toggle.IsSuperModeActive);
	}
}

public class BoostTests : Play {
	static float EnergyPerClick { get { return EnergyManager.Instance.energyPerClick; } }

	[Fact]
	public void TheX2VideoStartsOrExtendsDoubleEnergyEightTimesADay() {
		Start();
		Wait(1f);
		Tap("X2Button");
		// A day starts with 8 stacks.
		Assert.Equal("You can extend this bonus 8 more times today", Text("x2Popup/Stacks"));
		Tap("WatchAd");
		Wait(1.1f);
		Assert.Equal(2f, EnergyPerClick);
		// One video gives ten minutes, already a second into its countdown.
		Assert.Equal("00:09:59", Text("x2Popup/Timer"));
		Assert.Equal("You can extend this bonus 7 more times today", Text("x2Popup/Stacks"));
		Tap("WatchAd");
		Wait(1.1f);
		Assert.Equal(2f, EnergyPerClick);
		// A second video adds ten minutes to the time left instead of starting over.
		Assert.StartsWith("00:19:5", Text("x2Popup/Timer"));

		Engine.Quit();
		// Zero stacks are saved while the game is quit, so the next Start loads them.
		PlayerData.Instance.SaveAvailableDoubleEnergyStacks(0);
		Start();
		Wait(1f);
		// The running x2 survives the restart.
		Assert.Equal(2f, EnergyPerClick);
		Tap("X2Button");
		Assert.Equal("CLOSE", Text("x2Popup/WatchAd/Label"));
		// With none left the button closes the popup: it slides back and goes.
		Tap("WatchAd");
		Wait(1f);
		Assert.Null(Program.Find("x2Popup"));

		// A new day refills the stacks, and the refill is kept for the day's next start (with the
		// rate popup, due by then, answered).
		Engine.Quit();
		// A check date of yesterday makes the next start refill the stacks.
		PlayerData.Instance.SaveDoubleEnergyCheckDate(System.DateTime.Today.AddDays(-1));
		PlayerData.Instance.SaveRatingStatus(false);
		Start();
		Restart();
		Wait(1f);
		Tap("X2Button");
		Assert.Equal("You can extend this bonus 8 more times today", Text("x2Popup/Stacks"));
	}

	[Fact]
	public void WithNoVideoTheX2PopupSendsToTheNoInternetPopup() {
		Start();
		Wait(1f);
		Tap("X2Button");
		UseUpTheVideo();
		Tap("WatchAd");
		Assert.NotNull(Program.Find("No Internet Popup"));
		// With no video, energy per click stays at the base 1.
		Assert.Equal(1f, EnergyPerClick);
	}

	[Fact]
	public void TheFreeBoosterIsOfferedAndItsVideoSwitchesTheWheelUntilItEnds() {
		Start();
		Wait(99f);
		// The offer appears between 99 s and 101 s.
		Assert.Null(Program.Find("Cyberel ad button"));
		Wait(2f);
		Tap("Cyberel ad button");
		Tap("WatchVideo");
		Wait(0.5f);
		Assert.Equal(2f, EnergyPerClick);
		// The booster swaps the wheel's model to Wheel1 and doubles energy per click.
		Assert.Equal("Wheel1(Clone)", Scene.Wheel.transform.GetChild(0).name);
		Assert.Null(Program.Find("Cyberel ad suggest window"));
		Wait(61f);
		// A minute later both are back to normal.
		Assert.Equal(1f, EnergyPerClick);
		Assert.Equal("Wheel0(Clone)", Scene.Wheel.transform.GetChild(0).name);
	}

	[Fact]
	public void ClosingTheOfferMakesTheNextWaitLongerAndOwningTheBoosterStopsThem() {
		Start();
		Wait(101f);
		Tap("Cyberel ad button");
		Tap("Close");
		Wait(1f);
		// Closing the offer saves a 36 s wait on top of the usual one.
		Assert.Equal(36f, PlayerData.Instance.LoadFreeCyberelSuggestTimer());
		Assert.Null(Program.Find("Cyberel ad suggest window"));
		// The next offer comes 36 + 70 s later, and its window stays open until closed.
		Wait(106f);
		Tap("Cyberel ad button");
		Wait(1f);
		Assert.NotNull(Program.Find("Cyberel ad suggest window"));

		Engine.Quit();
		// With the Super Wheel bought, no offer comes even after 200 s.
		PlayerData.Instance.SaveInAppPurchaseState(true, "Super Wheel");
		Start();
		Wait(200f);
		Assert.Null(Program.Find("Cyberel ad button"));
	}
}

public class SceneryTests : Play {
	/// <summary>
	/// Only children of the main background are searched, and the first component of the type is
	/// returned.
	/// </summary>
	static T Element<T>() where T : Component { return ScriptPool.GetInstance().mainBackground.GetComponentInChildren<T>(); }

	[Fact]
	public void AFasterClickRateDrivesTheBackgroundLook() {
		Start();
		Wait(1f);
		// At rest the background does not shake; 70 quick taps drive shaking, speed lines,
		// lighting, bubbles and a flying bubble.
		Assert.False(Element<BackgroundElementShaker>().isShaking);
		for (int i = 0; i < 70; i++) { Tap("Wheel"); }
		Wait(0.5f);
		Assert.True(Element<BackgroundElementShaker>().isShaking);
		Assert.True(Program.Find("SpeedLines") != null);
		Assert.True(Element<BackgroundLightingController>().transform.position.y > 0f);
		Assert.True(Element<BubbleSystemController>().pSystem.emissionRate > 10f);
		Assert.NotNull(Program.Find("FlyingBubble"));
		Wait(12f);
		// Twelve seconds after the taps stop, the shaking ends.
		Assert.False(Element<BackgroundElementShaker>().isShaking);
	}

	[Fact]
	public void TheHamsterRunsWithTheTapsItsFaceAndTheWheelsSparksFollow() {
		Start();
		Wait(1f);
		for (int i = 0; i < 25; i++) { Tap("Wheel"); }
		Wait(1f);
		string screen = Program.Show();
		// 25 taps switch the hamster's face to Sprinting and light the wheel's sparks.
		Assert.Contains("Hamster/Sprinting: [Faces/Sprinting]", screen);
		Assert.DoesNotContain("Hamster/Calm", screen);
		Assert.Contains("Wheel/Wheel0(Clone)/Sparks: particles", screen);
		// After 15 s of rest the face is Calm again and the sparks are gone.
		Wait(15f);
		screen = Program.Show();
		Assert.Contains("Hamster/Calm: [Faces/Calm]", screen);
		Assert.DoesNotContain("Hamster/Sprinting", screen);
		Assert.DoesNotContain("Sparks", screen);
	}

	/// <summary>
	/// Only lightning clones active in the hierarchy count as lit flashes.
	/// </summary>
	static int Flashes() { return Engine.SceneObjects.Count(g => g.activeInHierarchy && g.name.StartsWith("Lightning(Clone)")); }

	[Fact]
	public void AFastSpellMakesTheFoodFallAndFlashesThatGoOut() {
		Start();
		Wait(1f);
		int flashes = 0;
		// The highest number of flashes lit at once is kept across the 130 taps.
		for (int i = 0; i < 130; i++) { Tap("Wheel"); flashes = System.Math.Max(flashes, Flashes()); }
		// At most a flash a frame, each lit for a moment.
		Assert.InRange(flashes, 1, 15);
		Wait(3f);
		// 130 taps stay short of super mode, so the falling food comes from the fast tapping
		// alone.
		Assert.False(ScriptPool.GetInstance().superModeToggle.IsSuperModeActive);
		Assert.Equal("Fall", Element<FallingFoodController>().fallingAnimator.lastTrigger);
		// Once the click rate has gone down, every flash is out.
		Wait(10f);
		Assert.Equal(0, Flashes());
	}

	[Fact]
	public void ThePropsPlayTheirAnimationSoundAndBubblesWhileNoMenuIsOpen() {
		Start();
		Wait(1f);
		Tap("Pipe");
		// Tapping the pipe triggers the prop's Clicked animation and its sound.
		Assert.Equal("Clicked", Program.Find("PipeProp").GetComponent<Animator>().lastTrigger);
		Assert.Contains(Engine.SceneObjects, g => g.name == "Audio: Sounds/Pipe");
		Tap("Drink");
		Assert.NotNull(Program.Find("BubbleBurst"));
		Wait(0.5f);
		Assert.NotNull(Program.Find("FlyingBubble"));

		Tap("OptionsButton");
		Tap("Food");
		// With the options window open, the tap does not reach the prop and no trigger is set.
		Assert.Null(Program.Find("FoodProp").GetComponent<Animator>().lastTrigger);
		Tap("Close");
		Tap("Food");
		// Once the window is closed, the same tap works.
		Assert.Equal("Clicked", Program.Find("FoodProp").GetComponent<Animator>().lastTrigger);
	}
}
