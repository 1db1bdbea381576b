// Super mode, the x2 boost, the free booster and the scenery (issue 9).
using System.Linq;
using UnityEngine;
using Xunit;

public class SuperModeTests : Play {
	static SuperModeToggle Toggle { get { return ScriptPool.GetInstance().superModeToggle; } }
	static AudioSource Music { get { return Scene.Managers.GetComponentsInChildren<AudioSource>().Single(); } }

	void TapWheel(int times) { for (int i = 0; i < times; i++) { Tap("Wheel"); } }

	[Fact]
	public void ProgressFromTapsAndTimeStartsSuperModeUntilItsTimeIsUp() {
		Start();
		Wait(5.1f);
		TapWheel(9);
		Assert.Equal(0.5f, Toggle.GetNormalizedProgress());
		TapWheel(10);
		Assert.False(Toggle.IsSuperModeActive);
		Tap("Wheel");
		Wait(2f);
		Assert.True(Toggle.IsSuperModeActive);
		Assert.NotNull(Program.Find("SpaceBackground"));
		Assert.Equal("Music/Space", Music.clip.name);
		float energy = Energy;
		Tap("Wheel");
		Assert.Equal(energy, Energy);

		Tap("Spaceship");
		Assert.Equal(energy + 3f * EnergyManager.Instance.energyPerClick, Energy);
		Assert.Contains(Engine.SceneObjects, g => g.activeSelf && g.GetComponent<TextMesh>() != null && g.GetComponent<TextMesh>().text == "+6");

		Wait(21f);
		Assert.False(Toggle.IsSuperModeActive);
		Assert.Null(Program.Find("SpaceBackground"));
		Assert.Equal("Music/Main", Music.clip.name);
		Assert.Equal(0f, Toggle.GetNormalizedProgress());
	}

	[Fact]
	public void ProgressAndTheRemainingTimeSurviveARestart() {
		Start();
		TapWheel(10);
		Restart();
		Assert.Equal(0.5f, Toggle.GetNormalizedProgress());
		TapWheel(10);
		Wait(12f);
		Assert.True(Toggle.IsSuperModeActive);
		Restart();
		Wait(1f);
		Assert.True(Toggle.IsSuperModeActive);
		Wait(10f);
		Assert.False(Toggle.IsSuperModeActive);
	}
}
