// The lottery (issue 7).
using System.Linq;
using SA.Analytics.Google;
using UnityEngine;
using Xunit;

public class LotteryTests : Play {
	/// <summary>
	/// The controller is looked up on the scene's managers object on every read, so it follows the
	/// scene that each Start or Restart builds again.
	/// </summary>
	static LotteryController Lottery { get { return Scene.Managers.GetComponent<LotteryController>(); } }
	/// <summary>
	/// Passing true includes inactive boxes, and the lookup is redone on each read under whatever
	/// lottery window is open.
	/// </summary>
	static LotteryBox[] Boxes { get { return Program.Find("Lottery Window").GetComponentsInChildren<LotteryBox>(true); } }

	/// <summary>Waits for the box of a new game (three minutes, then the two between lotteries) and opens it.</summary>
	void OpenFirstLottery() {
		Start();
		// The box drops in the wait's last frame: the tap reaches it after its Start.
		Wait(300f);
		Tap("DroppedBox");
		// The extra second lets the tap open the lottery window before callers read Boxes.
		Wait(1f);
	}

	[Fact]
	public void TheBoxDropsAfterTheCountdownAndStaysAcrossARestart() {
		Start();
		// 299 s is one second short of the 300 s countdown, so no box yet; the next 2 s cross it.
		Wait(299f);
		Assert.Null(Program.Find("DroppedBox"));
		Wait(2f);
		GameObject box = Program.Find("DroppedBox");
		Assert.NotNull(box);
		Wait(2f);
		// Two seconds after dropping, the box has come to rest at a height of about 2.2, checked
		// to one decimal place.
		Assert.Equal(2.2f, box.transform.position.y, 1);
		Restart();
		Assert.NotNull(Program.Find("DroppedBox"));
	}

	[Fact]
	public void TheRemainingCountdownSurvivesARestart() {
		Start();
		Wait(100f);
		Restart();
		// 100 s before the restart plus 199 s after it make 299 s, so the countdown resumed from
		// where it was; starting over would need 300 s more.
		Wait(199f);
		Assert.Null(Program.Find("DroppedBox"));
		Wait(2f);
		Assert.NotNull(Program.Find("DroppedBox"));
	}

	[Fact]
	public void OpeningABoxPaysItsPrizeAndTheFreeWinsComeFirst() {
		OpenFirstLottery();
		Assert.Equal(3, Boxes.Length);
		float before = Energy;
		Tap("Box1");
		LotteryPrize prize = Boxes.First(b => b.name == "Box1").GetPrize();
		// ProbeOutcome is true for a winning box, which the first, free lotteries always give.
		Assert.True(prize.ProbeOutcome());
		Assert.True(prize.OutcomeAmount >= 10f);
		Assert.Equal(before + prize.OutcomeAmount, Energy, 2);
		// The winner label shows the amount formatted with at least two digits, followed by "!".
		Assert.Equal(CustomFormatter.getFormattedFloatWithMinimumDigits(prize.OutcomeAmount, 2) + "!", Text("Winner/Amount"));
		Assert.True(Scene.Managers.GetComponent<AchievementManager>().GetAchievementByName("Lucky").Completed);
		float modifier = LotteryModifierCalculator.Instance.GetModifier();
		Assert.True(modifier >= 1f);
		// The first prize level's minimum award is the base 10 scaled by the modifier, so with a
		// modifier of 1.5 it would be 15.
		Assert.Equal(10f * modifier, Lottery.prizes[0].prize.minAward, 2);

		Tap("Accept");
		Assert.Null(Program.Find("Lottery Window"));
		// 121 s is just past the two minutes between lotteries.
		Wait(121f);
		Assert.NotNull(Program.Find("DroppedBox"));
	}

	[Fact]
	public void XRayShowsTheBoxesAndUsesACharge() {
		Start();
		// The charges are set before the box drops at 301 s, so the label shows 2 when the drone
		// appears.
		Lottery.numOfXRays = 2;
		Wait(301f);
		Assert.Equal("Left: 2", Lottery.numOfXRaysLabel.text);
		Assert.NotNull(Program.Find("XRayDrone"));
		Tap("DroppedBox");
		Wait(1f);
		Tap("XRay");
		Assert.Equal(1, Lottery.numOfXRays);
		Assert.Equal("Left: 1", Lottery.numOfXRaysLabel.text);
		Assert.All(Boxes, b => Assert.True(b.hintObject.activeSelf));
		// Every hint reads as a sign followed by a digit, for example "+12" or "-3".
		Assert.All(Boxes, b => Assert.Matches("^[+-][0-9]", b.hintLabel.text));
		// The first lotteries are free wins, so the x-rayed box that may go either way is made a loss.
		Assert.Contains(Boxes, b => b.hintLabel.text.StartsWith("+"));
		Assert.Contains(Boxes, b => b.hintLabel.text.StartsWith("-"));
	}

	[Fact]
	public void WithoutXRaysTheGogglesOfferGoesToTheStoreWhichAnswersUnpaid() {
		OpenFirstLottery();
		Tap("XRay");
		Assert.NotNull(Program.Find("LotXRay Prompt"));
		Tap("Yes");
		Wait(0.5f);
		// The store answers through the console, which the base class captures in output.
		Assert.Contains("Billing: purchase of xraygoggles answered unpaid", output.ToString());
		Assert.Equal(0, Lottery.numOfXRays);
	}

	[Fact]
	public void AVideoDoublesAWinAndIsCounted() {
		OpenFirstLottery();
		Tap("Box0");
		float won = Boxes.First(b => b.name == "Box0").GetPrize().OutcomeAmount;
		float before = Energy;
		Tap("Double");
		Wait(0.1f);
		// Double adds the won amount once more on top of the energy after the first payout.
		Assert.Equal(before + won, Energy, 2);
		Assert.Equal(1, PlayerData.Instance.GetSessionLotteryAdCount());
		Assert.Equal(1, PlayerData.Instance.GetTotalLotteryAdCount());
		Assert.Contains("EVENT watched_ad_total/lottery_reward_ad/1", Manager.Client.sent);
	}

	[Fact]
	public void WithNoVideoTheNoInternetPopupOpens() {
		OpenFirstLottery();
		Tap("Box0");
		// With the only fetched video shown elsewhere, Double has no video to play.
		UseUpTheVideo();
		float before = Energy;
		Tap("Double");
		Assert.NotNull(Program.Find("No Internet Popup"));
		Assert.Equal(before, Energy);
	}

	[Fact]
	public void AVideoAfterALostBoxRecoversTheLoss() {
		Start();
		// Saving zero free wins and restarting makes the game load that count, so boxes can now
		// lose.
		PlayerData.Instance.SaveLotteryFreeWins(0);
		Restart();
		LotteryBox lost = null;
		// Up to 20 lotteries, each 301 s apart, are opened until one holds a losing box.
		for (int i = 0; i < 20 && lost == null; i++) {
			Wait(301f);
			Tap("DroppedBox");
			Wait(1f);
			lost = Boxes.FirstOrDefault(b => !b.GetPrize().ProbeOutcome());
			// A winning lottery is cleared by taking Box0 and accepting, so the next box can drop.
			if (lost == null) { Tap("Box0"); Tap("Accept"); }
		}
		Assert.NotNull(lost);
		// The extra 1000 energy ensures the loss can be taken in full.
		EnergyManager.Instance.AddEnergy(1000f);
		float before = Energy;
		Tap(lost.name);
		float loss = before - Energy;
		Assert.True(loss > 0f);
		Assert.Equal("RECOVER FOR FREE", Text("Double/Label"));
		Tap("Double");
		Wait(0.1f);
		// The recovery video brings energy back to its level before the losing tap, to one decimal
		// place.
		Assert.Equal(before, Energy, 1);
	}

	[Fact]
	public void FewerBoxesThanLevelsStillDrawFromEveryLevel() {
		// 200 draws of two levels each, with equal weights, give up to 400 levels; the sign is
		// dropped and duplicates removed.
		short[] magnitudes = Enumerable.Range(0, 200)
			.SelectMany(_ => LotteryPrize.GetRandomPrizeLevels(2, new[] { 0.5f, 0.5f }))
			.Select(l => System.Math.Abs(l)).Distinct().OrderBy(l => l).ToArray();
		// Although each draw yields only two levels, all of 1, 2 and 3 turn up across the draws.
		Assert.Equal(new short[] { 1, 2, 3 }, magnitudes);
	}
}
