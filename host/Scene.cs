// Builds the main scene as Unity would load it: the root objects the game's scripts expect, the
// references the inspector would wire, and the inspector values (small made-up game data) that the
// jobs need. It is the game's own data stand-in.
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Each Build method calls Engine.Reset and then hands Engine.LoadScene a callback that creates the
/// scene's objects. The helpers below (Obj, Add, Label, Load, MenuButton, Pool) do the creating and
/// wiring. The references and values they set fill the slots that scene data would otherwise fill.
/// </summary>
public static class Scene {
	/// <summary>
	/// Only BuildObjects assigns these, so they refer to the main scene built most recently. The
	/// loading and ad test callbacks leave them untouched, so after BuildAdTest alone they are
	/// still null.
	/// </summary>
	public static GameObject Managers, Hamster, Wheel, UIRoot;

	/// <summary>Destroys what is left of the last scene and loads the main scene.</summary>
	public static void Build() {
		Engine.Reset();
		// BuildObjects is passed as a callback rather than called here, so the objects are created
		// inside the scene load that LoadScene runs, after the Reset above.
		Engine.LoadScene(BuildObjects);
	}

	/// <summary>
	/// The game's first scene, its loading screen: LoadLevel loads level 1, the main scene, once its
	/// delay has passed.
	/// </summary>
	public static void BuildLoading() {
		Engine.Reset();
		// Level 1 is registered under the name Main with the same BuildObjects callback that Build
		// uses. The loader's level = 1 therefore reaches the same scene, and Program's loop waits
		// for loadedLevelName to read Main.
		Engine.RegisterLevel(1, "Main", BuildObjects);
		Engine.LoadScene(() => {
			LoadLevel loader = Add<LoadLevel>(Obj("Loading"));
			// This must match the number passed to RegisterLevel above. Any other value names a
			// level that this builder never registers.
			loader.level = 1;
			loader.auto = true;
			// The TextMesh sits on a child of the Loading object, so its path is
			// Loading/LoadingText.
			loader.loadText = Add<TextMesh>(Obj("LoadingText", loader.gameObject));
		});
	}

	/// <summary>
	/// The ad test screen: an AdController with the six network controllers beneath it, and a
	/// button for each of TestScript's handlers.
	/// </summary>
	public static void BuildAdTest() {
		Engine.Reset();
		Engine.LoadScene(() => {
			GameObject ads = Obj("AdController");
			Add<AdController>(ads);
			foreach (System.Type network in new[] { typeof(AdMobController), typeof(ChartboostController), typeof(AppLovinController),
					typeof(VungleController), typeof(RevMobController), typeof(InMobiController) }) {
				// Each network controller gets its own child object named after its type, for
				// example AdController/AdMobController. Find can then reach it by name or by that
				// path.
				Obj(network.Name, ads).AddComponent(network);
			}
			TestScript screen = Add<TestScript>(Obj("AdTestScreen"));
			// Each handler string is used three times: as the button object's name, as its label
			// text and as the method name the EventDelegate invokes on the TestScript. For
			// example, "tap StartInterstitial" finds the button by name, and the button has a
			// UIButton, which Find prefers.
			foreach (string handler in new[] { "LoadInterstitial", "StartInterstitial", "LoadInterstitialMAC", "StartInterstitialMAC" }) {
				GameObject button = Obj(handler, screen.gameObject);
				Add<UILabel>(button).text = handler;
				Add<UIButton>(button).onClick.Add(new EventDelegate(screen, handler));
			}
		});
	}

	static GameObject Obj(string name, GameObject parent = null, string tag = null) {
		GameObject g = new GameObject(name);
		// Passing false to SetParent keeps the local transform values, so a localPosition or
		// localScale set later is relative to the parent. BarPart's x offsets depend on this.
		if (parent != null) { g.transform.SetParent(parent.transform, false); }
		// A null tag leaves the object's default tag. Only the root objects that game code looks
		// up by tag (MainController, Hamster, HamsterCL) pass one.
		if (tag != null) { g.tag = tag; }
		return g;
	}

	static T Add<T>(GameObject g) where T : Component { return g.AddComponent<T>(); }

	/// <summary>
	/// The text defaults to the empty string, so until something sets it, Show prints such a label
	/// as its path followed by two quotes.
	/// </summary>
	static UILabel Label(string name, GameObject parent, string text = "") {
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	static T Load<T>(string path) where T : Object { return Resources.Load<T>(path); }

	static void BuildObjects() {
		// Managers of the game: the object tagged MainController.
		// PlayerData comes after the managers that register for autosaving in their Start, so that
		// its first pass takes them in and the 40 s autosave saves them.
		Managers = Obj("Managers", null, "MainController");
		Add<EnergyManager>(Managers);
		Add<Timekeeper>(Managers);
		Add<GameStatus>(Managers);
		Add<Initialize>(Managers);
		Add<SoundSetting>(Managers);
		Add<BackgroundMusic>(Managers).backgroundMusicClip = Load<AudioClip>("Music/Main");
		PreGameController preGame = Add<PreGameController>(Managers);
		// The pool's references are filled in piece by piece below. Each pool field is assigned
		// after the object it points to has been made.
		ScriptPool pool = Add<ScriptPool>(Managers);
		Add<BatteryController>(Managers);
		// There is one Capacity and one Rate upgrade, both with a priceIncreaseFactor of 1.5.
		Add<BatteryControllerInput>(Managers).availableUpgrades = new[] {
			new BatteryUpgrade { name = "Bigger battery", type = BatteryUpgrade.UpgradeType.Capacity, basePrice = 50f, baseEffect = 30f, priceIncreaseFactor = 1.5f, spriteName = "capacity" },
			new BatteryUpgrade { name = "Faster charge", type = BatteryUpgrade.UpgradeType.Rate, basePrice = 80f, baseEffect = 60f / 3600f, priceIncreaseFactor = 1.5f, spriteName = "rate" },
		};
		LocalNotificationController notifications = Add<LocalNotificationController>(Managers);
		notifications.messages = new[] { "Your hamster misses you!" };
		notifications.android_messages = new[] { "Your hamster misses you!", "Come back and run the wheel!" };
		OfflineEnergyGenerator offline = Add<OfflineEnergyGenerator>(Managers);
		Add<PlayerData>(Managers);
		// AchievementManager is added before PrerequisiteManager, which Shop adds two lines later.
		// The prerequisites that name achievements are only appended in AchievementPrerequisites.
		AchievementManager achievements = Achievements(Managers);
		TaskManager taskManager = Add<TaskManager>(Managers);
		taskManager.tasks = Tasks();
		LotteryWindowAccess lotteryAccess = Add<LotteryWindowAccess>(Managers);
		LotteryController lottery = Lottery(Managers);
		// Shop both creates and returns the PrerequisiteManager, so the next two calls need its
		// result.
		PrerequisiteManager prerequisites = Shop(Managers);
		InAppManager inApps = InApps(Managers);
		// This must run after Shop. It appends to the simplePrerequisites array that Shop assigns,
		// and an assignment made after it would replace the appended entries.
		AchievementPrerequisites(prerequisites);
		pool.offlineEnergyGenerationController = offline;

		// The hamster, its wheel and the click listener. The hamster runs with the taps: its
		// animator and its faces, one for each band of speed.
		Hamster = Obj("Hamster", null, "Hamster");
		// The five part objects are children of Hamster. Each is reached either through these
		// fields or by a path such as Hamster/Head.
		ItemAttachment parts = Add<ItemAttachment>(Hamster);
		parts.armBack = Obj("ArmBack", Hamster);
		parts.head = Obj("Head", Hamster);
		parts.body = Obj("Body", Hamster);
		parts.armFront = Obj("ArmFront", Hamster);
		parts.legFront = Obj("LegFront", Hamster);
		HamsterManager hamsterManager = Add<HamsterManager>(Hamster);
		// The animator and the face picker live on the Hamster object itself, beside
		// HamsterManager.
		hamsterManager.hamsterAnimator = Add<Animator>(Hamster);
		hamsterManager.facePicker = Add<FacePicker>(Hamster);
		// Three faces go with two thresholds because two cut points split speed into three bands:
		// below 0.3, from 0.3 to 1, and above 1. Each face has a SpriteRenderer, so Show lists it,
		// for example Hamster/Calm.
		hamsterManager.facePicker.faces = new[] { "Calm", "Running", "Sprinting" }.Select(name => {
			GameObject face = Obj(name, Hamster);
			Add<SpriteRenderer>(face).sprite = Load<Sprite>("Faces/" + name);
			return face;
		}).ToArray();
		hamsterManager.facePicker.speedThresholds = new[] { 0.3f, 1f };
		HamsterRunAnimationTrigger run = Add<HamsterRunAnimationTrigger>(Hamster);
		// The same trigger later receives wheelBos and modeSwitcher, once the wheel switcher and
		// the SuperModeToggle exist.
		pool.hamsterAnimationController = run;
		Wheel = Obj("Wheel");
		// The Collider2D makes the wheel tappable to Find, which prefers an object with a UIButton
		// or Collider2D, so "tap Wheel" reaches this object.
		Add<Collider2D>(Wheel);
		Add<HamsterWheelManager>(Wheel);
		Wheel.transform.localScale = new Vector3(4f, 4f, 1f);
		GameObject clickObject = Obj("HamsterClickListener", null, "HamsterCL");
		// Its smt and energyParticleEmitter fields are filled below, once those objects are made.
		ClickListener click = Add<ClickListener>(clickObject);

		// The main background: its manager hands the wheel's look, here a placeholder, to the
		// background switchers.
		GameObject mainBackground = Object.Instantiate(Load<GameObject>("Backgrounds/Main"));
		// The prefab's root must carry MainBackgroundManager. Otherwise GetComponent gives null
		// and this assignment throws before the rest of the scene is built.
		mainBackground.GetComponent<MainBackgroundManager>().switchableTargets = new[] { Obj("WheelLook", Wheel) };
		// GetComponentInChildren also searches the instance's root, so the controller may sit on
		// the root or on any child.
		pool.mainBGController = mainBackground.GetComponentInChildren<BackgroundLookController>();

		GameObject emitterObject = Obj("EnergyEmitter");
		EnergyOnClickEmitter emitter = Add<EnergyOnClickEmitter>(emitterObject);
		emitter.clickSounds = new[] { Load<AudioClip>("Sounds/Click") };
		emitter.GoingUpDistance = 1f;
		// Both pools are children of the emitter object and attach their items to it. Each starts
		// with three instances of its prefab.
		emitter.EnergyEffectPool = Pool("EffectPool", emitterObject, "Effects/EnergyCloud");
		emitter.EnergyTextPool = Pool("TextPool", emitterObject, "Effects/EnergyText");
		click.energyParticleEmitter = emitter;

		// The UI root: asset loader, HUD and menu bar.
		UIRoot = Obj("UI Root");
		// The paths are only stored as strings here, so nothing checks them at build time. A wrong
		// path shows up only when the loader uses it.
		GUIAssetLoader loader = Add<GUIAssetLoader>(UIRoot);
		loader.quitScreenPrefabPath = "UI/QuitPrompt";
		loader.optionsWindowPrefabPath = "UI/OptionsWindow";
		loader.rateScreenPrefabPath = "UI/RateScreen";
		loader.upgradesWindowPrefabPath = "UI/UpgradesWindow";
		loader.itemGridItemPath = "UI/ItemGridItem";
		loader.buildingGridItemPath = "UI/BuildingGridItem";
		loader.tasksWindowPrefabPath = "UI/TasksWindow";
		loader.achievementsWindowPrefabPath = "UI/AchievementsWindow";
		loader.achiGridItemPath = "UI/AchievementGridItem";
		loader.achievementPopupPrefabPath = "UI/AchievementToast";
		loader.lotteryWindowPrefabPath = "UI/LotteryWindow";
		loader.lotXRayScreenPrefabPath = "UI/GogglesOffer";
		loader.noXRayBoardPrefabPath = "UI/NoXRayBoard";
		loader.inAppsWindowPrefabPath = "UI/InAppsWindow";
		loader.inAppGridItemPath = "UI/InAppGridItem";
		loader.inAppGridEneItemPath = "UI/InAppGridItemEne";
		loader.batteryWindowPrefabPath = "UI/BatteryWindow";
		loader.passiveEnergyWindowPrefabPath = "UI/PassiveEnergyWindow";
		loader.passiveEnergyRewardPrefabPath = "UI/PassiveEnergyReward";
		loader.messagePopupPrefabPath = "UI/MessagePopup";
		loader.noInternetPopupPrefabPath = "UI/NoInternetPopup";
		loader.x2PopupPrefabPath = "UI/X2Popup";
		loader.cyberelAdButtonPath = "UI/BoosterButton";
		loader.cyberelAdButtonScale = Vector3.one;
		loader.cyberelAdSuggestPath = "UI/BoosterSuggest";
		loader.gatePrefabPath = "UI/Gate";
		// Every component that opens windows gets this one loader, so they all share one set of
		// prefab paths.
		preGame.assetLoader = loader;
		offline.assetLoader = loader;
		achievements.assetLoader = loader;
		lottery.assetLoader = loader;
		inApps.guiAssetLoader = loader;
		// These lookups depend on Shop having added ItemManager and BuildingManager to Managers
		// earlier in this method. Without them GetComponent gives null and the assignment throws.
		Managers.GetComponent<ItemManager>().guiAssetLoader = loader;
		Managers.GetComponent<BuildingManager>().guiAssetLoader = loader;
		pool.assetLoader = loader;
		pool.achiManager = achievements;
		pool.taskManager = taskManager;
		pool.lotteryWindowAccess = lotteryAccess;
		pool.lotteryController = lottery;
		pool.IAPManager = inApps;

		GameObject hud = Obj("HUD", UIRoot);
		pool.mainEnergyIcon = Obj("EnergyIcon", hud);
		Add<EnergyLabelController>(Label("EnergyLabel", hud).gameObject);
		GameObject epsObject = Label("EPSLabel", hud).gameObject;
		// Add returns the new component, so crc points to the ClickRateCounter on the same
		// EPSLabel object as its controller.
		Add<EPSLabelController>(epsObject).crc = Add<ClickRateCounter>(epsObject);

		BatteryFillController batteryFill = Add<BatteryFillController>(Obj("BatteryBar", hud));
		// The bar's UIProgressBar is on the same BatteryBar object as its controller.
		batteryFill.progressBar = Add<UIProgressBar>(batteryFill.gameObject);

		GameObject menuBar = Obj("MenuBar", UIRoot);
		// The battery button sits inside a BatteryHolder, so its path is UI
		// Root/MenuBar/BatteryHolder/BatteryButton. Find still matches it by its name alone.
		MenuBarBatteryButton batteryButton = MenuButton<MenuBarBatteryButton>("BatteryButton", Obj("BatteryHolder", menuBar));
		batteryButton.assetLoader = loader;
		// Menu buttons and the loader point at each other: each button gets the loader, and the
		// loader gets a field for each button. The X2 button is the exception, with no loader
		// field.
		loader.batteryButton = batteryButton;
		MenuBarUpgradesButton upgrades = MenuButton<MenuBarUpgradesButton>("UpgradesButton", menuBar);
		upgrades.assetLoader = loader;
		loader.upgradesButton = upgrades;
		MenuBarOptionsButton optionsButton = MenuButton<MenuBarOptionsButton>("OptionsButton", menuBar);
		optionsButton.assetLoader = loader;
		loader.optionsButton = optionsButton;
		MenuBarInAppsButton inAppsButton = MenuButton<MenuBarInAppsButton>("InAppsButton", menuBar);
		inAppsButton.assetLoader = loader;
		inAppsButton.menuManagerObject = Managers;
		loader.inAppsButton = inAppsButton;
		pool.inAppsButton = inAppsButton;
		MenuBarDoubleEnergy x2Button = MenuButton<MenuBarDoubleEnergy>("X2Button", menuBar);
		x2Button.assetLoader = loader;
		DoubleEnergyController doubleEnergy = Add<DoubleEnergyController>(Managers);
		doubleEnergy.Button = x2Button.gameObject;
		doubleEnergy.enhSwitch = Add<EnhancementSwitch>(Obj("DoubleEnergySwitch"));
		// This name must match the DoubleEnergy entry of the EnhancementList that Shop fills.
		doubleEnergy.enhSwitch.enhancementName = "DoubleEnergy";
		x2Button.dblController = doubleEnergy;

		// The free booster: its timer, the wheel's two looks and the enhancement it grants.
		TemporaryCyberelBoosterController booster = Add<TemporaryCyberelBoosterController>(Managers);
		booster.assetLoader = loader;
		booster.iapManager = inApps;
		booster.enhSwitch = Add<EnhancementSwitch>(Obj("BoosterSwitch"));
		// This matches the WheelBooster enhancement in Shop's list, the entry with a 60-second
		// duration.
		booster.enhSwitch.enhancementName = "WheelBooster";
		BackgroundObjectSwitcher wheelLook = Add<BackgroundObjectSwitcher>(Obj("WheelLookSwitcher"));
		wheelLook.instanceName = "wheel";
		wheelLook.stateAppearanceResourceNames = new[] { "Backgrounds/Wheel0", "Backgrounds/Wheel1" };
		wheelLook.instantiateAtZero = true;
		// The dispatcher holds a single pair, and that pair's switcher is the one on its own
		// object.
		Add<BackgroundObjectSwitcherDispatcher>(wheelLook.gameObject).objectPairs = new[] {
			new BackgroundObjectSwitcherDispatcher.SwitcherObjectPair { switcher = wheelLook } };
		booster.wheelSwitcher = wheelLook;
		// The booster and the run trigger share this one switcher, so both act on the same wheel
		// look.
		run.wheelBos = wheelLook;
		MenuBarAchievementsButton achievementsButton = MenuButton<MenuBarAchievementsButton>("AchievementsButton", menuBar);
		achievementsButton.assetLoader = loader;
		achievementsButton.menuManagerObject = Managers;
		loader.achievementsButton = achievementsButton;
		MenuBarTasksButton tasksButton = MenuButton<MenuBarTasksButton>("TasksButton", menuBar);
		tasksButton.assetLoader = loader;
		loader.tasksButton = tasksButton;

		// The HUD's task line; its controller runs the tasks window when that is open.
		GameObject taskLine = Obj("TaskLine", hud);
		TaskUIController taskUI = Add<TaskUIController>(taskLine);
		taskUI.manager = taskManager;
		taskUI.MWProgressLabel = Label("TaskLabel", taskLine);
		// A complete task blinks: the label and the Tasks button go to gold and back.
		foreach (GameObject blinking in new[] { taskUI.MWProgressLabel.gameObject, tasksButton.gameObject }) {
			TweenColor blink = Add<TweenColor>(blinking);
			blink.to = new Color(1f, 0.8f, 0f);
			blink.style = UITweener.Style.PingPong;
			blink.tweenGroup = 2;
			blink.enabled = false;
		}
		taskUI.MenuOptionObject = tasksButton.gameObject;
		taskUI.MenuOptionTweener = Add<UIPlayTween>(tasksButton.gameObject);
		// Group 2 matches the two TweenColor components above. NGUI uses tweenGroup to decide
		// which tweeners a UIPlayTween drives.
		taskUI.MenuOptionTweener.tweenGroup = 2;
		taskUI.completionParticle = Load<GameObject>("Effects/ClaimParticle");
		taskUI.clickSoundOnComplete = Load<AudioClip>("Sounds/Claim");
		taskUI.clickSoundOnIncomplete = Load<AudioClip>("Sounds/Fail");
		taskManager.uiController = taskUI;
		// Unlike the achievements and in-app buttons, whose menuManagerObject is Managers, the
		// Tasks button points at the HUD's task line, where TaskUIController lives.
		tasksButton.menuManagerObject = taskLine;
		pool.taskUIController = taskUI;

		// Super mode: its toggle, the mode switcher and the space progress bar.
		GameObject superMode = Obj("SuperMode");
		SuperModeToggle smt = Add<SuperModeToggle>(superMode);
		ModeSwitchController modeSwitch = Add<ModeSwitchController>(superMode);
		// The Main Camera object is a bare root with no Camera component. Only the UI Camera under
		// UI Root gets one.
		modeSwitch.cameraObj = Obj("Main Camera");
		modeSwitch.uiCamObj = Obj("UI Camera", UIRoot);
		Add<Camera>(modeSwitch.uiCamObj);
		modeSwitch.spaceModeAssetLoader = Add<SpaceModeAssetLoader>(superMode);
		modeSwitch.specialModeBackgroundPath = "Backgrounds/Space";
		modeSwitch.specialModeBackgroundPosition = new Vector3(0f, 50f, 0f);
		modeSwitch.specialModeMusic = Load<AudioClip>("Music/Space");
		modeSwitch.switchSound = Load<AudioClip>("Sounds/Switch");
		modeSwitch.switchBackSound = Load<AudioClip>("Sounds/SwitchBack");
		modeSwitch.startSlidingSound = Load<AudioClip>("Sounds/Doors");
		smt.superModeClickCriterion = 150;
		smt.superModeDuration = 20f;
		modeSwitch.guiAssetLoader = loader;
		modeSwitch.illuminator = Obj("Illuminator");
		smt.modeSwitchController = modeSwitch;
		smt.itemShopController = upgrades;
		// The space bar is built under the HUD, so its parts appear under UI
		// Root/HUD/SpaceProgressBar.
		smt.progressBar = SpaceBar(hud);
		click.smt = smt;
		run.modeSwitcher = smt;
		lottery.modeSwitcher = smt;
		lottery.lotteryBoxSlidingParent = Obj("LotteryBoxParent").transform;
		emitter.modeSwitcher = smt;
		// One SuperModeToggle is shared by the click listener, the run trigger, the lottery, the
		// emitter and the pool, so all of them see the same mode.
		pool.superModeToggle = smt;

		// The scenery: the background look controller and the elements and props it drives.
		mainBackground.GetComponentInChildren<BackgroundLightningController>().smt = smt;
		// The ItemGroup components that Group adds are on Managers, so this object carries both
		// groups.
		pool.itemGroupsObject = Managers;
	}

	/// <summary>
	/// The shop: two item groups of two items each (clothes the hamster wears), two buildings, the
	/// enhancements that milestones grant, a prerequisite and an item set.
	/// </summary>
	static PrerequisiteManager Shop(GameObject managers) {
		// Prerequisites start before the items load their levels, so a milestone reached before is
		// seen reached again as the level loads, and its enhancement applies.
		PrerequisiteManager prerequisites = Add<PrerequisiteManager>(managers);
		ItemManager items = Add<ItemManager>(managers);
		// These item names are the keys that Group, the Cap3 prerequisite and the Outfit set refer
		// to. Renaming an item here means renaming it there as well.
		items.itemList = new[] {
			Item("Cap", 10f, 1f, 3, ItemAttachment.AttachmentPart.Head),
			Item("Helmet", 100f, 5f, 5, ItemAttachment.AttachmentPart.Head),
			Item("Tshirt", 15f, 1f, 3, ItemAttachment.AttachmentPart.Chest),
			Item("Jacket", 150f, 5f, 5, ItemAttachment.AttachmentPart.Chest),
		};
		// Each group lists its two items in order. The second one needs the first at level 2.
		Group(managers, "Hats", ItemAttachment.AttachmentPart.Head, "Cap", "Helmet");
		Group(managers, "Shirts", ItemAttachment.AttachmentPart.Chest, "Tshirt", "Jacket");
		Add<ClothingSpriteLoader>(managers).clothingTexturePath = "Clothing";

		BuildingManager buildings = Add<BuildingManager>(managers);
		// Reactor's prerequisiteId names the Generator5 entry defined below. Generator5 grants
		// nothing itself; the GeneratorMilestone complex prerequisite adds GeneratorBonus.
		buildings.buildingList = new[] {
			new Building { name = "Generator", spriteName = "generator", basePrice = 20f, startingEffect = 0.5f, enhancementLevelGap = 5 },
			new Building { name = "Reactor", spriteName = "reactor", basePrice = 200f, startingEffect = 4f, enhancementLevelGap = 5, prerequisiteId = "Generator5" },
		};
		buildings.effectModifier = 2f;

		// Each entry here is named from elsewhere in this builder: by a prerequisite, a product,
		// an item set or an enhancement switch. An entry with no duration keeps the field's
		// default.
		Add<EnhancementList>(managers).enhancementsData = new[] {
			new EnhancementData { name = "CapBonus", enhancementType = EnhancementBase.Type.EnergyPerClickBonus, bonus = 1f },
			new EnhancementData { name = "ClickerBonus", enhancementType = EnhancementBase.Type.EnergyPerClickBonus, bonus = 1f },
			new EnhancementData { name = "InAppDoubler", enhancementType = EnhancementBase.Type.IAppPercentageEnergyPerClickBonus, bonus = 2f, duration = 600f },
			new EnhancementData { name = "DoubleEnergy", enhancementType = EnhancementBase.Type.AllEnergyMultiplier, bonus = 1f, duration = 600f,
				incrementType = IncrementType.ExtendDuration, incrementValue = 600f },
			new EnhancementData { name = "WheelBooster", enhancementType = EnhancementBase.Type.PercentageEnergyPerClickBonus, bonus = 1f, duration = 60f },
			new EnhancementData { name = "WheelBoosterForever", enhancementType = EnhancementBase.Type.PercentageEnergyPerClickBonus, bonus = 1f },
			new EnhancementData { name = "GeneratorBonus", enhancementType = EnhancementBase.Type.EnergyPerSecondBonus, bonus = 2f },
			new EnhancementData { name = "OutfitBonus", enhancementType = EnhancementBase.Type.EnergyPerSecondBonus, bonus = 5f, duration = 30f },
		};
		// Cap3 grants CapBonus when the Cap reaches level 3. Generator5 has no enhancementId and
		// serves only as a building gate and as a part of GeneratorMilestone.
		prerequisites.simplePrerequisites = new[] {
			new SimplePrerequisite { identifier = "Cap3", enhancementId = "CapBonus", prerequisiteType = SimplePrerequisite.Type.ItemLevel,
				details = new SimplePrerequisite.DataObject { targetItemName = "Cap", level = 3 } },
			new SimplePrerequisite { identifier = "Generator5", prerequisiteType = SimplePrerequisite.Type.BuildingLevel,
				details = new SimplePrerequisite.DataObject { targetBuildingName = "Generator", level = 5 } },
		};
		// The set needs both Cap and Tshirt at level 2 or higher before OutfitBonus applies.
		Add<ItemSetManager>(managers).sets = new[] {
			new ItemSet { setName = "Outfit", enhancementName = "OutfitBonus", ItemData = new[] {
				new ItemSet.SetItem { itemName = "Cap", requiredLevel = 2 }, new ItemSet.SetItem { itemName = "Tshirt", requiredLevel = 2 } } },
		};
		return prerequisites;
	}

	/// <summary>
	/// The lottery: a box drops every two minutes (the first after three more on a new game), and
	/// its three boxes draw from two prizes; the prize pictures by level.
	/// </summary>
	static LotteryController Lottery(GameObject managers) {
		LotteryController lottery = Add<LotteryController>(managers);
		lottery.droppedLotteryBox = Load<GameObject>("Lottery/DroppedBox");
		lottery.xrayDronePath = "Lottery/XRayDrone";
		lottery.timeBetweenLotteries = 120f;
		lottery.firstLotteryDelay = 180f;
		lottery.freeWinCount = 2;
		// The two probabilities add up to 1 (0.8 + 0.2).
		lottery.prizes = new[] {
			new LotteryController.EventProbability { prize = new LotteryPrize { name = "Energy", prizeType = LotteryPrize.Type.BonusEnergy,
				minAward = 10f, maxAward = 100f, minPenalty = 5f, maxPenalty = 50f }, probability = 0.8f },
			new LotteryController.EventProbability { prize = new LotteryPrize { name = "Big energy", prizeType = LotteryPrize.Type.BonusEnergy,
				minAward = 100f, maxAward = 1000f, minPenalty = 50f, maxPenalty = 500f }, probability = 0.2f },
		};
		// Each level gives its image name by concatenation; for example, -2 gives "prize-2" and 3
		// gives "prize3". The levels run from -3 to 3 and skip 0.
		LPImageEntry[] images = new[] { -3, -2, -1, 1, 2, 3 }.Select(l => new LPImageEntry { level = (short)l, imageName = "prize" + l }).ToArray();
		Add<LotteryPrizeImages>(managers).images = images;
		// Both image components receive the same array instance rather than separate copies.
		Add<LotteryPrizeImagesFinal>(managers).images = images;
		return lottery;
	}

	/// <summary>
	/// The in-app shop: one product of each effect type, one with a free sample, registered with the
	/// billing stand-in's catalogue as the plugin's settings would.
	/// </summary>
	static InAppManager InApps(GameObject managers) {
		InAppManager manager = Add<InAppManager>(managers);
		manager.noAdsItem = Product("No Ads", "noads", 2.99f, InAppProductEffectType.NoAds, oneTime: true);
		manager.products = new[] {
			Product("Energy Doubler", "doubler", 0.99f, InAppProductEffectType.EnhancementDriven, activatable: true, enhancement: "InAppDoubler"),
			Product("Energy Pack", "energypack", 1.99f, InAppProductEffectType.EnergyBoost, energyPercentage: 10f, freeSample: true),
			Product("X-Ray Goggles", "xraygoggles", 0.99f, InAppProductEffectType.FreeLotteries, charges: 5),
			Product("Double Energy Now", "doublenow", 1.99f, InAppProductEffectType.CurrentEnergyBoost),
			Product("Double Production", "doubleeps", 2.99f, InAppProductEffectType.CurrentEPSBoost),
			Product("Super Wheel", "cyberel", 4.99f, InAppProductEffectType.EnhancementDriven, oneTime: true, enhancement: "WheelBoosterForever"),
		};
		// The catalogue is a static list, so it is cleared first. Otherwise each rebuild of the
		// main scene would add the seven products again.
		UM_InAppPurchaseManager.InAppProducts.Clear();
		foreach (InAppProduct p in manager.products.Concat(new[] { manager.noAdsItem })) {
			UM_InAppPurchaseManager.InAppProducts.Add(new UM_InAppProduct {
				id = p.id, DisplayName = p.name, LocalizedPrice = p.price.ToString("F2") + " $", IsConsumable = !p.isOneTimeItem });
		}
		return manager;
	}

	static InAppProduct Product(string name, string id, float price, InAppProductEffectType type, bool oneTime = false, bool activatable = false,
			string enhancement = "", float energyPercentage = 0f, int charges = 0, bool freeSample = false) {
		// The id also serves as the icon name, and the display name as the effect text. Only
		// EnergyBoost products get the EnergyModifier class. typeSpecificData is always filled,
		// with an empty name and zeros when the arguments are left out.
		return new InAppProduct {
			name = name, id = id, price = price, inAppType = type, isOneTimeItem = oneTime, isActivatable = activatable, iconName = id,
			effectText = name, hasFreeSample = freeSample,
			effectType = type == InAppProductEffectType.EnergyBoost ? InAppProduct.InAppEffectClass.EnergyModifier : InAppProduct.InAppEffectClass.Other,
			typeSpecificData = new InAppProductSpecifics { enhancementName = enhancement, energyPercentage = energyPercentage, chargesAdded = charges },
		};
	}

	/// <summary>One achievement of each type; the AchievementManager starts before the prerequisites that name them.</summary>
	static AchievementManager Achievements(GameObject managers) {
		AchievementManager manager = Add<AchievementManager>(managers);
		manager.availableAchievements = new[] {
			Achievement("Clicker", 1, global::Achievement.Type.Clicks, 10f),
			Achievement("Rich", 1, global::Achievement.Type.Energy, 100f),
			Achievement("Producer", 2, global::Achievement.Type.EPS, 1f),
			Achievement("Collector", 2, global::Achievement.Type.EnergyCollected, 50f),
			Achievement("Lucky", 3, global::Achievement.Type.Lottery, 1f),
			Achievement("Worker", 3, global::Achievement.Type.Task, 1f),
			Achievement("Completionist", 4, global::Achievement.Type.Meta, 1f),
		};
		// Index 6 is Completionist, the only Meta entry, so reordering the list moves this
		// assignment to a different achievement. FirstSteps is the complex prerequisite built in
		// AchievementPrerequisites, and Achievement.CreateStrategy looks it up through
		// PrerequisiteManager.GetNewestManager.
		manager.availableAchievements[6].metaPrerequisiteId = "FirstSteps";
		return manager;
	}

	/// <summary>
	/// Inside Scene, the simple name Achievement in an expression binds to this method, which is
	/// why the list above writes global::Achievement.Type. The icon is loaded from Icons/ followed
	/// by the achievement's name.
	/// </summary>
	static Achievement Achievement(string name, int tier, Achievement.Type type, float criterion) {
		return new Achievement { name = name, tier = tier, type = type, criterion = criterion, icon = Load<Sprite>("Icons/" + name) };
	}

	/// <summary>
	/// Clicker grants a click bonus; Completionist counts Clicker and Rich done together; the
	/// Generator's fifth level grants a production bonus.
	/// </summary>
	static void AchievementPrerequisites(PrerequisiteManager prerequisites) {
		// ClickerDone and RichDone are the two parts that FirstSteps names below, and only
		// ClickerDone grants an enhancement.
		prerequisites.simplePrerequisites = prerequisites.simplePrerequisites.Concat(new[] {
			new SimplePrerequisite { identifier = "ClickerDone", enhancementId = "ClickerBonus", prerequisiteType = SimplePrerequisite.Type.AchievementEarned,
				details = new SimplePrerequisite.DataObject { targetAchievementName = "Clicker" } },
			new SimplePrerequisite { identifier = "RichDone", prerequisiteType = SimplePrerequisite.Type.AchievementEarned,
				details = new SimplePrerequisite.DataObject { targetAchievementName = "Rich" } },
		}).ToArray();
		// The serializer makes it without its constructor, as Unity does for inspector data.
		ComplexPrerequisite firstSteps = (ComplexPrerequisite)RuntimeHelpers.GetUninitializedObject(typeof(ComplexPrerequisite));
		firstSteps.identifier = "FirstSteps";
		// The part names must match simple prerequisite identifiers: the two appended above, and
		// Generator5 from Shop.
		firstSteps.partPrerequisiteNames = new[] { "ClickerDone", "RichDone" };
		ComplexPrerequisite generatorMilestone = (ComplexPrerequisite)RuntimeHelpers.GetUninitializedObject(typeof(ComplexPrerequisite));
		generatorMilestone.identifier = "GeneratorMilestone";
		generatorMilestone.partPrerequisiteNames = new[] { "Generator5" };
		generatorMilestone.enhancementId = "GeneratorBonus";
		// The complex list is assigned whole, so any entries set earlier are replaced.
		prerequisites.complexPrerequisites = new[] { firstSteps, generatorMilestone };
	}

	/// <summary>One task of each criterion.</summary>
	static Task[] Tasks() {
		// A task's energyReward or epsReward that is not set keeps the field's default.
		return new[] {
			new Task { name = "Clicks", type = Task.Type.ClickCount, criterion = 5f, energyReward = 50f, epsReward = 1f },
			new Task { name = "Collect", type = Task.Type.CollectEnergy, criterion = 100f, energyReward = 100f },
			new Task { name = "Boxes", type = Task.Type.OpenLotteryBoxes, criterion = 1f, energyReward = 100f },
			new Task { name = "Upgrades", type = Task.Type.PurchaseUpgrades, criterion = 50f, energyReward = 100f },
			new Task { name = "Items", type = Task.Type.PurchaseItems, criterion = 20f, energyReward = 100f },
			new Task { name = "Buildings", type = Task.Type.PurchaseBuildings, criterion = 20f, epsReward = 2f },
		};
	}

	/// <summary>
	/// The sprite name is the lower-cased name, so "Tshirt" gives "tshirt". Every item gets an
	/// effectMultiplier of 1.5 and a white picture colour.
	/// </summary>
	static Item Item(string name, float price, float effect, int gap, ItemAttachment.AttachmentPart part) {
		return new Item {
			name = name, spriteName = name.ToLower(), basePrice = price, startingEffect = effect, effectMultiplier = 1.5f,
			enhancementLevelGap = gap, inGamePicturePath = name,
			inGamePictureData = new Item.InGameImageData { attachmentPart = part, color = Color.white },
		};
	}

	static void Group(GameObject managers, string name, ItemAttachment.AttachmentPart part, string first, string second) {
		ItemGroup group = Add<ItemGroup>(managers);
		group.groupName = name;
		// Combined with requiredPreviousLevel on the second entry, this makes the second item wait
		// for the first to reach level 2.
		group.oneByOneGroupEnabling = true;
		group.mainAttachmentPart = part;
		group.itemData = new[] {
			new ItemGroup.ItemData { name = first },
			new ItemGroup.ItemData { name = second, requiredPreviousLevel = 2 },
		};
	}

	static ObjectPool Pool(string name, GameObject parent, string prefab) {
		ObjectPool pool = Add<ObjectPool>(Obj(name, parent));
		pool.poolObject = Load<GameObject>(prefab);
		// The pool's object sits under the parent, and pooled instances attach to that same parent
		// transform.
		pool.attachTo = parent.transform;
		pool.initialSize = 3;
		return pool;
	}

	static T MenuButton<T>(string name, GameObject parent) where T : MenuBarButton {
		GameObject button = Obj(name, parent);
		// The sprite takes the button's name, so Show prints a line such as UI
		// Root/MenuBar/UpgradesButton: [UpgradesButton].
		Add<UISprite>(button).spriteName = name;
		T script = Add<T>(button);
		script.buttonClickedBackground = Obj("Pressed", button);
		// The Pressed child starts inactive, so Find and Show skip it until something activates
		// it.
		script.buttonClickedBackground.SetActive(false);
		script.clickSound = Load<AudioClip>("Sounds/Click");
		// The EventDelegate calls HandleClick by name on the script, so T needs a method with that
		// name.
		Add<UIButton>(button).onClick.Add(new EventDelegate(script, "HandleClick"));
		return script;
	}

	static SpaceProgressBarController SpaceBar(GameObject parent) {
		GameObject bar = Obj("SpaceProgressBar", parent);
		SpaceProgressBarController controller = Add<SpaceProgressBarController>(bar);
		// The parts are laid end to end: End1 covers 0 to 20, Middle covers 20 to 80 (20 + 60),
		// and End2 covers 80 to 100.
		controller.end1 = BarPart("End1", bar, 20, 0f);
		controller.middle = BarPart("Middle", bar, 60, 20f);
		controller.end2 = BarPart("End2", bar, 20, 80f);
		return controller;
	}

	static UIProgressBar BarPart(string name, GameObject parent, int width, float x) {
		GameObject part = Obj(name, parent);
		// The position is local to the bar, because Obj parents with worldPositionStays false.
		part.transform.localPosition = new Vector3(x, 0f, 0f);
		Add<UISprite>(part).width = width;
		return Add<UIProgressBar>(part);
	}
}
