/*
 * Instantiates UI windows, popups and one-off prefabs from Resources paths set in the inspector,
 * as children of this object through NGUITools.AddChild, and keeps one live instance of each in a
 * private field. Each Load method goes through LoadAndKeepObject, which returns the stored
 * instance while it exists, so repeated calls give back the same object. Menu windows also get
 * their controlling MenuBarButton through LoadAndKeepMenuWindow. Several popup controllers receive
 * this loader through their assetLoader field. Destroy methods destroy the instance and request an
 * unload of unused assets, and the Get...Controller methods load the popup on demand before
 * returning its component.
 */
using UnityEngine;
using System.Collections;

public class GUIAssetLoader : MonoBehaviour {

    public string gateAtlasPath;
    public string gateTexturesPath;
    public string gatePrefabPath;
    /// <summary>
    /// LoadGate sets this after the first instantiation, and nothing here clears it, so later
    /// LoadGate calls return null instead of making a second copy.
    /// </summary>
    private bool gateAssetsLoaded = false;
    private GameObject gatesObject;

    //ONE-OFF UI ASSETS and EDITABLES
    public string upgradeIconsAtlasPath;
    public string buildingIconsTexturesPath;
    public string itemIconsTexturesPath;
    private bool buildingIconsAssetsLoaded = false;
    private bool itemIconsAssetsLoaded = false;
    public string achiGridItemPath;
    public string achiLabelsPath;
    public string enhancementLabelsPath;
    /// <summary>
    /// The grid-prefab flags work the same way: once set, the matching loader returns null.
    /// </summary>
    private bool achiGridLoaded = false;
    public string itemGridItemPath;
    private bool itemGridItemLoaded = false;
    public string buildingGridItemPath;
    private bool buildingGridItemLoaded = false;

    public string uiTablesAtlasPath;
    private bool uiTablesLoaded = false;

	public string uiLotteryOptsPath;
	private bool uiLotteryOptsLoaded = false;

	public string uiLotteryMPartsPath;
	private bool uiLotteryMPartsLoaded = false;

    //PANELS AND WINDOW PANELS
    public string optionsWindowPrefabPath;
    /// <summary>
    /// This local position is applied to the options window each time it is instantiated. Each
    /// window and popup below pairs a prefab path with such a position and a private field that
    /// holds its live instance.
    /// </summary>
    public Vector3 optionsWindowPosition;
    /// <summary>
    /// On load, this button is handed to the window's WindowManager. tasksButton,
    /// achievementsButton, upgradesButton, inAppsButton and batteryButton play the same role for
    /// their windows.
    /// </summary>
    public MenuBarButton optionsButton;
    private GameObject optionsWindow;

    public string lotteryWindowPrefabPath;
    public Vector3 lotteryWindowPosition;
    private GameObject lotteryWindow;

    public string x2PopupPrefabPath;
    public Vector3 x2PopupPosition;
    private GameObject x2Popup;

    public string passiveEnergyWindowPrefabPath;
    public Vector3 passiveEnergyWindowPosition;
    private GameObject passiveEnergyWindow;

    public string rateScreenPrefabPath;
    public Vector3 rateScreenPosition;
    private GameObject rateScreen;

    public string quitScreenPrefabPath;
    public Vector3 quitScreenPosition;
    private GameObject quitScreen;

    public string telviViaErrorPopupPrefabPath;
    public Vector3 telviViaErrorPopupPosition;
    private GameObject telviViaErrorPopup;

    public string messagePopupPrefabPath;
    public Vector3 messagePopupPosition;
    private GameObject messagePopup;

    public string lotXRayScreenPrefabPath;
    public Vector3 lotXRayScreenPosition;
    private GameObject lotXRayScreen;

    public string noInternetPopupPrefabPath;
    public Vector3 noInternetPopupPosition;
    private GameObject noInternetPopup;
    /// <summary>
    /// The controller is cached so GetNoInternetPopupController can test the component directly.
    /// Once the popup is destroyed, the component compares equal to null and the getter reloads the
    /// popup.
    /// </summary>
    private NoInternetPopupController noInternetController;

    public string achievementPopupPrefabPath;
    public Vector3 achievementPopupPosition;
    private GameObject achievementPopup;
    /// <summary>
    /// The toast controller is cached for GetAchievementPopupController under the same
    /// reload-on-null rule.
    /// </summary>
    private AchievementsToastManager achievementToastController;

    public string tasksWindowPrefabPath;
    public Vector3 tasksWindowPosition;
    public MenuBarButton tasksButton;
    private GameObject tasksWindow;

    public string achievementsWindowPrefabPath;
    public Vector3 achievementsWindowPosition;
    public MenuBarButton achievementsButton;
    private GameObject achievementsWindow;

    public string upgradesWindowPrefabPath;
    public Vector3 upgradesWindowPosition;
    public MenuBarButton upgradesButton;
    private GameObject upgradesWindow;

    public string inAppsWindowPrefabPath;
    public Vector3 inAppsWindowPosition;
    public MenuBarButton inAppsButton;
    private GameObject inAppsWindow;

    private bool iapIconsAssetsLoaded = false;
    public string iapIconsAtlasPath;
    public string inAppGridItemPath;
    private bool inAppGridItemLoaded = false;
    public string inAppGridEneItemPath;
    private bool inAppGridEneItemLoaded = false;

    public string noXRayBoardPrefabPath;
    public Vector3 noXRayBoardPosition;
    private GameObject noXRayBoard;

    public string batteryWindowPrefabPath;
    public Vector3 batteryWindowPosition;
    public MenuBarButton batteryButton;
    private GameObject batteryWindow;

    public string passiveEnergyRewardPrefabPath;
    public Vector3 passiveEnergyRewardPosition;
    private GameObject passiveEnergyRewardPopUp;
    /// <summary>
    /// This is a separate MessagePopupController instance, so the reward popup is driven
    /// independently of the general message popup.
    /// </summary>
    private MessagePopupController passiveEnergyRewardPopupMessageController;

    public string cyberelAdSuggestPath;
    public Vector3 cyberelAdSuggestPosition;
    private GameObject cyberelAdSuggest;

    public string cyberelAdButtonPath;
    public Vector3 cyberelAdButtonPosition;
    /// <summary>
    /// Used as the ad button's localScale.
    /// </summary>
    public Vector3 cyberelAdButtonScale;
    private GameObject cyberelAdButton;

	void Start () 
    {
	
	}

	void Update () 
    {
	
	}

    //PanelWindow Load and assign
    private GameObject LoadAndKeepObject(string path, GameObject currentGO, Vector3 position, string instance_name = null)
    {
        // Unity's overloaded equality treats a destroyed GameObject as null, so a window removed
        // by one of the Destroy methods is instantiated afresh on the next load.
        if (currentGO != null) { return currentGO; }
        // AddChild parents the new instance under this loader's GameObject, so the position below
        // is relative to this loader.
        currentGO = NGUITools.AddChild(this.gameObject, Resources.Load(path) as GameObject);
        // A null name leaves whatever name AddChild gave the instance.
        if(instance_name != null) currentGO.name = instance_name;
        // The position is applied only when an instance is created; an existing instance that is
        // returned early keeps wherever it has been moved.
        currentGO.transform.localPosition = position;
        // currentGO is a copy of the caller's field, so the caller must assign this return value
        // back to its field to keep the instance.
        return currentGO;
    }

    private GameObject LoadAndKeepMenuWindow(string path, GameObject currentGO, Vector3 position, MenuBarButton controllingButton, string instance_name = null)
    {
        currentGO = LoadAndKeepObject(path, currentGO, position, instance_name);
        // This runs on every call, including when an existing window is reused, so the button
        // binding is refreshed each time. The prefab must carry a WindowManager component.
        currentGO.GetComponent<WindowManager>().SetControllingButton(controllingButton);
        return currentGO;
    }

    public GameObject LoadGate()
    {
        // Every call after the first returns null. The created object is kept only in gatesObject,
        // which no method here returns again.
        if(gateAssetsLoaded) { return null; }
        gatesObject = NGUITools.AddChild(this.gameObject, Resources.Load(gatePrefabPath) as GameObject);
        gatesObject.name = "Gates";
        gateAssetsLoaded = true;
        return gatesObject;
    }

    public GameObject LoadAchievementGridPrefab()
    {
        // This returns the prefab asset itself, not an instance. Only the first call gets it, so
        // the caller must keep that result.
        if (achiGridLoaded) { return null; }
        achiGridLoaded = true;
        return Resources.Load(achiGridItemPath) as GameObject;
    }

    public GameObject LoadItemGridPrefab()
    {
        // Same one-shot rule as the achievement grid prefab.
        if (itemGridItemLoaded) { return null; }
        itemGridItemLoaded = true;
        return Resources.Load(itemGridItemPath) as GameObject;
    }

    public GameObject LoadBuildingGridPrefab()
    {
        // Same one-shot rule as the achievement grid prefab.
        if (buildingGridItemLoaded) { return null; }
        buildingGridItemLoaded = true;
        return Resources.Load(buildingGridItemPath) as GameObject;
    }

    public GameObject LoadOptionsWindow()
    {
        optionsWindow = LoadAndKeepMenuWindow(optionsWindowPrefabPath, optionsWindow, optionsWindowPosition, optionsButton, "Options Window");
        return optionsWindow;
    }

    /// <summary>
    /// Menu windows free assets through DisposeOfUnused, which also forces a collection; popups only
    /// request an unload.
    /// </summary>
    public void DestroyOptionsWindow()
    {
        // StartCoroutine runs DisposeOfUnused on this loader, so this GameObject must be active
        // for the unload and collection to run.
        Destroy(optionsWindow);
        StartCoroutine(DisposeOfUnused());
    }

    public GameObject LoadLotteryWindow()
    {
        lotteryWindow = LoadAndKeepObject(lotteryWindowPrefabPath, lotteryWindow, lotteryWindowPosition, "Lottery Window");
        // The assetLoader field is set on every call, so the prefab must have a LotteryWindow
        // component.
        lotteryWindow.GetComponent<LotteryWindow>().assetLoader = this;
        return lotteryWindow;
    }

    public void DestroyLotteryWindow()
    {
        Destroy(lotteryWindow);
		// The returned unload operation is discarded, so this method returns before any assets are
		// actually released.
		Resources.UnloadUnusedAssets();
    }

    public GameObject LoadX2Popup()
    {  
         x2Popup = LoadAndKeepObject(x2PopupPrefabPath, x2Popup, x2PopupPosition, "x2Popup");
        return x2Popup;
    }

    public GameObject LoadPassiveEnergyWindow()
    {
        passiveEnergyWindow = LoadAndKeepObject(passiveEnergyWindowPrefabPath, passiveEnergyWindow, passiveEnergyWindowPosition, "Passive Energy Window");
        return passiveEnergyWindow;
    }

    public void DestroyPassiveEnergyWindow()
    {
        Destroy(passiveEnergyWindow);
		Resources.UnloadUnusedAssets();
    }

    public GameObject LoadRateScreen()
    {
        rateScreen = LoadAndKeepObject(rateScreenPrefabPath, rateScreen, rateScreenPosition, "Rate Screen");
        // The rate, quit, error, message and lottery-popup loaders all hand this loader to their
        // controller in the same way.
        rateScreen.GetComponent<RatePopupController>().assetLoader = this;
        return rateScreen;
    }

    public void DestroyRateScreen()
    {
        Destroy(rateScreen);
		Resources.UnloadUnusedAssets();
    }

    public GameObject LoadQuitScreen()
    {
        quitScreen = LoadAndKeepObject(quitScreenPrefabPath, quitScreen, quitScreenPosition, "Quit Prompt");
        quitScreen.GetComponent<QuitPopupController>().assetLoader = this;
        return quitScreen;
    }

    public void DestroyQuitScreen()
    {
        Destroy(quitScreen);
		Resources.UnloadUnusedAssets();
    }

    public QuitPopupController GetQuitScreenController()
    {
        // Loading on demand means callers always get a controller. After DestroyQuitScreen, the
        // field compares as null, so the next call recreates the prompt.
        if (quitScreen == null)
        {
            // The return value is not needed here, because LoadQuitScreen already stores the
            // instance in quitScreen.
            LoadQuitScreen();
        }
        return quitScreen.GetComponent<QuitPopupController>();
    }

    public GameObject LoadTelviViaErrorPopup()
    {
        telviViaErrorPopup = LoadAndKeepObject(telviViaErrorPopupPrefabPath, telviViaErrorPopup, telviViaErrorPopupPosition, "TelviVia Error Prompt");
        telviViaErrorPopup.GetComponent<ErrorPopupController>().assetLoader = this;
        return telviViaErrorPopup;
    }

    public void DestroyTelviViaErrorPopup()
    {
        Destroy(telviViaErrorPopup);
		Resources.UnloadUnusedAssets();
    }

    public ErrorPopupController GetTelviViaErrorPopupController()
    {
        if (telviViaErrorPopup == null)
        {
            // Same load-on-demand rule as the quit prompt.
            LoadTelviViaErrorPopup();
        }
        return telviViaErrorPopup.GetComponent<ErrorPopupController>();
    }

    public GameObject LoadMessagePopup()
    {
        messagePopup = LoadAndKeepObject(messagePopupPrefabPath, messagePopup, messagePopupPosition, "Message Popup");
        messagePopup.GetComponent<MessagePopupController>().assetLoader = this;
        return messagePopup;
    }

    public void DestroyMessagePopup()
    {
        Destroy(messagePopup);
		Resources.UnloadUnusedAssets();
    }

    public MessagePopupController GetMessagePopupController()
    {
        if (messagePopup == null)
        {
            // Same load-on-demand rule as the quit prompt.
            LoadMessagePopup();
        }
        return messagePopup.GetComponent<MessagePopupController>();
    }

    public GameObject LoadLotXRayScreen()
    {
        lotXRayScreen = LoadAndKeepObject(lotXRayScreenPrefabPath, lotXRayScreen, lotXRayScreenPosition, "LotXRay Prompt");
        lotXRayScreen.GetComponent<LotteryPopupController>().assetLoader = this;
        return lotXRayScreen;
    }

    public void DestroyLotXRayScreen()
    {
        Destroy(lotXRayScreen);
		Resources.UnloadUnusedAssets();
    }

    public LotteryPopupController GetLotXRayScreenController()
    {
        // Same load-on-demand rule as the quit prompt.
        if(lotXRayScreen == null) { LoadLotXRayScreen(); }
        return lotXRayScreen.GetComponent<LotteryPopupController>();
    }

    public GameObject LoadNoInternetPopup()
    {
        noInternetPopup = LoadAndKeepObject(noInternetPopupPrefabPath, noInternetPopup, noInternetPopupPosition, "No Internet Popup");
        // This controller is cached in a field, and the getter below tests that field instead of
        // the GameObject.
        noInternetController = noInternetPopup.GetComponent<NoInternetPopupController>();
        noInternetController.assetLoader = this;
        return noInternetPopup;
    }

    public NoInternetPopupController GetNoInternetPopupController()
    {
        // Testing the component covers both first use and a destroyed popup, since a destroyed
        // component also compares equal to null.
        if (noInternetController == null)
        {
            LoadNoInternetPopup();
        }
        return noInternetController;
    }

    public void DestroyNoInternetPopup()
    {
        Destroy(noInternetPopup);
		Resources.UnloadUnusedAssets();
    }

    public GameObject LoadAchievementPopup()
    {
        achievementPopup = LoadAndKeepObject(achievementPopupPrefabPath, achievementPopup, achievementPopupPosition, "Achievement Toast");
        // Unlike the other popups, the toast controller is not given an assetLoader reference.
        achievementToastController = achievementPopup.GetComponent<AchievementsToastManager>();
        return achievementPopup;
    }

    public AchievementsToastManager GetAchievementPopupController()
    {
        if (achievementToastController == null)
        {
            LoadAchievementPopup();
        }
        return achievementToastController;
    }

    public void DestroyAchievementPopup()
    {
        Destroy(achievementPopup);
		Resources.UnloadUnusedAssets();
    }

    //Windows
    public GameObject LoadTasksWindow()
    {
        tasksWindow = LoadAndKeepMenuWindow(tasksWindowPrefabPath, tasksWindow, tasksWindowPosition, tasksButton, "Tasks Window");
        return tasksWindow;
    }

    public void DestroyTasksWindow()
    {
        // Requires the tasks window to have been loaded, because its TasksWindowManager is read
        // before the window is destroyed.
        tasksWindow.GetComponent<TasksWindowManager>().Deinit();
        Destroy(tasksWindow);
        StartCoroutine(DisposeOfUnused());
    }

    public GameObject LoadAchievementsWindow()
    {
        achievementsWindow = LoadAndKeepMenuWindow(achievementsWindowPrefabPath, achievementsWindow, achievementsWindowPosition, achievementsButton, "Achievements Window");
        return achievementsWindow;
    }

    public void DestroyAchievementsWindow()
    {
        Destroy(achievementsWindow);
        StartCoroutine(DisposeOfUnused());
    }

    public GameObject LoadUpgradesWindow()
    {
        upgradesWindow = LoadAndKeepMenuWindow(upgradesWindowPrefabPath, upgradesWindow, upgradesWindowPosition, upgradesButton, "Upgrades Window");
        return upgradesWindow;
    }

    public void DestroyUpgradesWindow()
    {
        // The item and building managers' grid lists are cleared before the window holding those
        // grids is destroyed.
        ItemManager.Instance.ClearGridList();
        BuildingManager.Instance.ClearGridList();
        Destroy(upgradesWindow);
        StartCoroutine(DisposeOfUnused());
    }

    public GameObject LoadInAppsWindow()
    {
        inAppsWindow = LoadAndKeepMenuWindow(inAppsWindowPrefabPath, inAppsWindow, inAppsWindowPosition, inAppsButton, "Boosts Window");
        return inAppsWindow;
    }

    public void DestroyInAppsWindow()
    {
        Destroy(inAppsWindow);
        StartCoroutine(DisposeOfUnused());
    }

    public GameObject LoadInAppGridPrefab()
    {
        if (inAppGridItemLoaded) { return null; }
        // Returns the prefab asset itself, not an instance.
        return Resources.Load<GameObject>(inAppGridItemPath);
    }

    public GameObject LoadInAppGridEnePrefab()
    {
        if (inAppGridEneItemLoaded) { return null; }
        // Returns the prefab asset itself, not an instance.
        return Resources.Load<GameObject>(inAppGridEneItemPath);
    }

    public GameObject LoadNoXRayBoard()
    {
        noXRayBoard = LoadAndKeepObject(noXRayBoardPrefabPath, noXRayBoard, noXRayBoardPosition, "NumOfXRay Board");
        return noXRayBoard;
    }

    public void DestroyNoXRayBoard()
    {
        Destroy(noXRayBoard);
		Resources.UnloadUnusedAssets();
    }

    public GameObject LoadBatteryWindow()
    {
        batteryWindow = LoadAndKeepMenuWindow(batteryWindowPrefabPath, batteryWindow, batteryWindowPosition, batteryButton, "Battery Window");
        return batteryWindow;
    }

    public void DestroyBatteryWindow()
    {
        Destroy(batteryWindow);
        StartCoroutine(DisposeOfUnused());
    }

    public GameObject LoadPassiveEnergyRewardPopUp()
    {
        passiveEnergyRewardPopUp = LoadAndKeepObject(passiveEnergyRewardPrefabPath, passiveEnergyRewardPopUp, passiveEnergyRewardPosition, "Passive Energy Reward Pop Up");
        // Caches the controller for GetPassiveEnergyRewardPopupMessageController and gives it this
        // loader, as the message popup does.
        passiveEnergyRewardPopupMessageController = passiveEnergyRewardPopUp.GetComponent<MessagePopupController>();
        passiveEnergyRewardPopupMessageController.assetLoader = this;
        return passiveEnergyRewardPopUp;
    }

    public MessagePopupController GetPassiveEnergyRewardPopupMessageController()
    {
        // Same reload-on-null rule as the no-internet popup.
        if (passiveEnergyRewardPopupMessageController == null)
        {
            LoadPassiveEnergyRewardPopUp();
        }
        return passiveEnergyRewardPopupMessageController;
    }

    public void DestroyPassiveEnergyRewardPopUp()
    {
        Destroy(passiveEnergyRewardPopUp);
        Resources.UnloadUnusedAssets();
    }

    public GameObject LoadCyberelAdSuggestWindow()
    {
        cyberelAdSuggest = LoadAndKeepObject(cyberelAdSuggestPath, cyberelAdSuggest, cyberelAdSuggestPosition, "Cyberel ad suggest window");
        return cyberelAdSuggest;
    }

    public void DestroyCyberelAdWindow()
    {
        Destroy(cyberelAdSuggest);
        Resources.UnloadUnusedAssets();
    }

    public GameObject LoadCyberelAdButton()
    {
        cyberelAdButton = LoadAndKeepObject(cyberelAdButtonPath, cyberelAdButton, cyberelAdButtonPosition, "Cyberel ad button");
        // Unlike position, the scale is reapplied on every call, even when an existing button is
        // reused.
        cyberelAdButton.transform.localScale = cyberelAdButtonScale;
        return cyberelAdButton;
    }

    public void DestroyCyberelAdButton()
    {
        Destroy(cyberelAdButton);
        Resources.UnloadUnusedAssets();
    }

    private IEnumerator DisposeOfUnused()
    {
        // Yielding on the unload operation makes System.GC.Collect run only after Unity has
        // finished releasing unused assets, which can be a later frame.
        yield return Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
