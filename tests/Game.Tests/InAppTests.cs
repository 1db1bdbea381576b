// The in-app shop and purchases (issue 11). The billing stand-in answers every purchase unpaid;
// only these tests raise a paid answer themselves.
using System.Linq;
using UnityEngine;
using Xunit;

public class InAppTests : Play {
	static InAppGridItem Row(string name) { return Program.Find(name).GetComponent<InAppGridItem>(); }

	void OpenShop(float energy = 0f) {
		Start();
		Wait(0.1f);
		// The energy is given 0.1 s into the run, before the shop is opened.
		EnergyManager.Instance.AddEnergy(energy);
		Tap("InAppsButton");
	}

	/// <summary>Taps the product's row and has the store answer paid before its own unpaid answer comes.</summary>
	static void BuyPaid(string name) {
		Engine.Tap(Program.Find(name));
		UM_InAppPurchaseManager.Client.OnPurchaseFinished(new UM_PurchaseResult { isSuccess = true });
		Engine.Frame(Program.FrameTime);
	}

	[Fact]
	public void TheBoostsShopListsTheStoresProductsWithItsPrices() {
		OpenShop();
		Assert.NotNull(Program.Find("Boosts Window"));
		// The shop shows seven products.
		Assert.Equal(7, Program.Find("Grid").GetComponentsInChildren<InAppGridItem>().Length);
		Assert.Equal("0.99 $", Row("Energy Doubler").priceLabel.text);
		Assert.Equal("2.99 $", Row("No Ads").priceLabel.text);
	}

	[Fact]
	public void AFreeSampleIsUsedAtOnceAndMarkedUsed() {
		OpenShop();
		Tap("Energy Pack");
		Assert.Equal(5000f, Energy);
		Assert.False(PlayerData.Instance.LoadInAppFreeSampleState("Energy Pack", true));
		// The first tap takes the free sample and pays 5000; the second goes to billing, which
		// answers unpaid, so the energy stays at 5000.
		Tap("Energy Pack");
		Wait(0.1f);
		Assert.Equal(5000f, Energy);
		Assert.Contains("Billing: purchase of energypack answered unpaid", output.ToString());
	}

	[Fact]
	public void AnUnpaidPurchaseGrantsNothing() {
		OpenShop();
		Tap("Energy Doubler");
		Wait(0.1f);
		Assert.Equal(1f, EnergyManager.Instance.energyPerClick);
		Assert.Equal("0.99 $", Row("Energy Doubler").priceLabel.text);
		Assert.False(PlayerData.Instance.LoadInAppPurchaseState("Energy Doubler"));
	}

	[Fact]
	public void APaidEnhancementRunsWithItsTimerAndComesBackAfterARestart() {
		OpenShop();
		BuyPaid("Energy Doubler");
		Assert.Equal(2f, EnergyManager.Instance.energyPerClick);
		Assert.True(Row("Energy Doubler").soldArtSet.activeSelf);
		Assert.Equal("Active", Row("Energy Doubler").priceLabel.text);
		Wait(100f);
		// 08:20 is 500 s left after 100 s, so the doubler lasts 600 s; after Restart it still
		// runs, and 499 s more end it.
		Assert.Equal("08:20", Row("Energy Doubler").priceLabel.text);
		Restart();
		Tap("InAppsButton");
		Wait(2f);
		Assert.Equal(2f, EnergyManager.Instance.energyPerClick);
		Assert.Matches("^08:[0-5][0-9]$", Row("Energy Doubler").priceLabel.text);
		Wait(499f);
		Assert.Equal(1f, EnergyManager.Instance.energyPerClick);
		// The row offers the product again.
		Assert.Equal("0.99 $", Row("Energy Doubler").priceLabel.text);
		Assert.True(Row("Energy Doubler").button.enabled);
	}

	[Fact]
	public void PaidBoostsApplyTheirEffects() {
		OpenShop(100f);
		BuyPaid("Double Energy Now");
		// Double Energy Now turns the 100 given into 200, and Double Production turns a passive 3
		// a second into 6.
		Assert.Equal(200f, Energy);
		EnergyManager.Instance.AddPeriodicEnergyBonus_Passive(3f);
		BuyPaid("Double Production");
		Assert.Equal(6f, EnergyManager.Instance.PeriodicEnergyBonus);
		BuyPaid("X-Ray Goggles");
		Assert.Equal(5, Scene.Managers.GetComponent<LotteryController>().numOfXRays);
		Tap("Energy Pack");
		BuyPaid("Energy Pack");
		// A tenth of 50000 and of the energy collected so far.
		Assert.InRange(Energy, 10600f, 10800f);
	}

	[Fact]
	public void AnyPaidPurchaseTurnsTheAdsOffForGood() {
		OpenShop(100f);
		// Before any purchase the No Ads row has no click handler; any paid purchase saves ads
		// off, and the row reads Active even after Restart.
		Assert.Null(Row("No Ads").button.onClick);
		BuyPaid("Double Energy Now");
		Assert.True(PlayerData.Instance.LoadAdsOffStatus());
		Assert.Equal("Active", Row("No Ads").priceLabel.text);
		Restart();
		Tap("InAppsButton");
		Assert.Equal("Active", Row("No Ads").priceLabel.text);
	}
}
