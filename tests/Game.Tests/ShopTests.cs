// The upgrades shop (issue 5): items, buildings, the hamster's clothing and the enhancements that
// milestones grant.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : Play {
	static GameObject Row(string name) { return Program.Find(name); }
	/// <summary>
	/// First throws if the row has no direct child of that name; only direct children are searched,
	/// not deeper ones.
	/// </summary>
	static string RowText(string name, string part) { return Row(name).transform.Cast<Transform>().First(t => t.name == part).GetComponent<UILabel>().text; }
	static float EnergyPerClick { get { return EnergyManager.Instance.energyPerClick; } }
	static float EnergyPerSecond { get { return EnergyManager.Instance.PeriodicEnergyBonus; } }
	/// <summary>
	/// The picture is the first sprite renderer under the hamster's direct child "Head".
	/// </summary>
	static SpriteRenderer HeadPicture { get { return Scene.Hamster.transform.Cast<Transform>().First(t => t.name == "Head").GetComponentInChildren<SpriteRenderer>(); } }

	void OpenShopWith(float energy) {
		Start();
		EnergyManager.Instance.AddEnergy(energy);
		Tap("UpgradesButton");
	}

	[Fact]
	public void TheUpgradesButtonOpensAndClosesTheShopWithItsRows() {
		Start();
		Tap("UpgradesButton");
		Assert.NotNull(Program.Find("Upgrades Window"));
		Assert.Equal("0", RowText("Cap", "Level"));
		// A new game shows each row at level 0, with the Cap priced 10 and adding 1 per click.
		Assert.Equal("10", RowText("Cap", "Price"));
		Assert.Equal("+1", RowText("Cap", "Effect"));
		Assert.NotNull(Row("Cap").GetComponentInChildren<SpacedProgressBar>());
		Tap("BuildingsTab");
		Assert.Equal("20", RowText("Generator", "Price"));
		// The buildings tab hides the items' rows, so the Cap row is no longer found.
		Assert.Null(Program.Find("Cap"));
		Tap("UpgradesButton");
		Assert.Null(Program.Find("Upgrades Window"));
	}

	[Fact]
	public void BuyingAnItemSpendsItsPriceRaisesEnergyPerClickAndDressesTheHamster() {
		// 12 energy buys one Cap at 10 and leaves 2, too little for the next level.
		OpenShopWith(12f);
		Tap("Cap");
		Assert.Equal(2f, Energy, 3);
		Assert.Equal("1", RowText("Cap", "Level"));
		Assert.Equal("12", RowText("Cap", "Price"));
		// Energy per click becomes the base 1 plus the Cap's 1.
		Assert.Equal(2f, EnergyPerClick);
		Assert.Equal(1, Row("Cap").GetComponentsInChildren<SpacedProgressBar>()[0].squares.Count(s => s.activeSelf));
		Assert.Equal("Clothing/Cap", HeadPicture.sprite.name);

		// With 2 energy against a price of 12, the tap buys nothing.
		Tap("Cap");
		Assert.Equal("1", RowText("Cap", "Level"));
		Assert.Equal(2f, Energy, 3);

		Restart();
		Assert.Equal(2f, EnergyPerClick);
		Assert.NotNull(HeadPicture);
	}

	[Fact]
	public void BuyingABuildingRaisesEnergyPerSecondByItsEffectOnce() {
		// Exactly the Generator's price of 20, so a single purchase empties the energy.
		OpenShopWith(20f);
		Tap("BuildingsTab");
		Tap("Generator");
		Assert.Equal(1f, EnergyPerSecond);
		Assert.Equal("1", RowText("Generator", "Level"));
		Restart();
		Assert.Equal(1f, EnergyPerSecond);
	}

	[Fact]
	public void AnItemLevelMilestoneGrantsItsEnhancement() {
		OpenShopWith(40f);
		Tap("Cap");
		Tap("Cap");
		// Two Caps give the base 1 plus the Cap's 1.5.
		Assert.Equal(2.5f, EnergyPerClick, 3);
		Tap("Cap");
		// Level 3 is the Cap's enhancement step, which doubles its 2.25, and the Cap3 milestone
		// adds 1.
		Assert.Equal("2", RowText("Cap", "Modifier"));
		Assert.Equal(1f + 4.5f + 1f, EnergyPerClick, 3);
		Restart();
		Assert.Equal(1f + 4.5f + 1f, EnergyPerClick, 3);
	}

	[Fact]
	public void ABuildingLevelMilestoneGrantsItsEnhancement() {
		OpenShopWith(1000f);
		Tap("BuildingsTab");
		for (int i = 0; i < 4; i++) { Tap("Generator"); }
		// Four Generators add 1 each.
		Assert.Equal(4f, EnergyPerSecond);
		Tap("Generator");
		// Level 5 is the Generator's enhancement step, doubling its 5, and the milestone adds 2.
		Assert.Equal(12f, EnergyPerSecond);
		Restart();
		Assert.Equal(12f, EnergyPerSecond);
	}

	[Fact]
	public void ACompletedItemSetGrantsItsTimedBonusOnce() {
		OpenShopWith(60f);
		Tap("Cap");
		Tap("Cap");
		Tap("Tshirt");
		// One T-shirt does not complete the set, so no timed bonus yet.
		Assert.Equal(0f, EnergyPerSecond);
		Tap("Tshirt");
		Assert.Equal(5f, EnergyPerSecond);
		Wait(10f);
		// A restart resumes the bonus with the time it had left; once run out it is not granted again.
		Restart();
		Assert.Equal(5f, EnergyPerSecond);
		Wait(19f);
		Assert.Equal(5f, EnergyPerSecond);
		Wait(2f);
		Assert.Equal(0f, EnergyPerSecond);
		// Another restart after it has run out does not grant the set bonus again.
		Restart();
		Wait(1f);
		Assert.Equal(0f, EnergyPerSecond);
	}

	[Fact]
	public void RowsWaitForTheirPrerequisites() {
		OpenShopWith(1000f);
		Assert.False(Row("Helmet").GetComponent<UIButton>().isEnabled);
		// Tapping a disabled row buys nothing.
		Tap("Helmet");
		Assert.Equal("0", RowText("Helmet", "Level"));
		Tap("Cap");
		Tap("Cap");
		// The Cap at level 2 is the Helmet's prerequisite.
		Assert.True(Row("Helmet").GetComponent<UIButton>().isEnabled);
		Tap("Helmet");
		Assert.Equal("1", RowText("Helmet", "Level"));

		Tap("BuildingsTab");
		Assert.False(Row("Reactor").GetComponent<UIButton>().isEnabled);
		// Five Generators unlock the Reactor.
		for (int i = 0; i < 5; i++) { Tap("Generator"); }
		Assert.True(Row("Reactor").GetComponent<UIButton>().isEnabled);
	}

	[Fact]
	public void AGroupNamingAnUnknownItemStillOrdersAndDressesItsKnownOnes() {
		Start(() => {
			Scene.Build();
			ItemGroup hats = Scene.Managers.GetComponents<ItemGroup>().First(g => g.groupName == "Hats");
			// An item the shop has no row for is put first in the Hats group's list.
			hats.itemData = hats.itemData.Prepend(new ItemGroup.ItemData { name = "Crown" }).ToArray();
		});
		EnergyManager.Instance.AddEnergy(1000f);
		Tap("UpgradesButton");
		Assert.False(Row("Helmet").GetComponent<UIButton>().isEnabled);
		Tap("Cap");
		Assert.Equal("Clothing/Cap", HeadPicture.sprite.name);
		// Both the ordering and the dressing get past the unknown name without logging an
		// exception.
		Assert.DoesNotContain("Exception", output.ToString());
	}
}
