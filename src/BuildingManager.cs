/*
 * A scene-persistent singleton that hands its building list to the UpgradeManager base and builds
 * the building upgrade grid on demand. ActivateUI fetches the grid from the upgrades window,
 * instantiates one BuildingGridController row per building, and keeps the rows so that purchases
 * can refresh them all. Setting EnergyPerPeriod forwards the value to EnergyManager before storing
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingManager : UpgradeManager, IMenuManager {
	/// <summary>
	/// Set by the first instance to wake; later copies destroy their GameObject.
	/// </summary>
	public static BuildingManager Instance = null;

    public override float EnergyPerPeriod {
        get {
            return epp;
        }
        set {
            Singleton<EnergyManager>.Instance.UpdatePeriodicEnergyBonus_Buildings(value);
            epp = value;
        }
    }

    // prefab
    private GameObject      bldGridPrefab;

	public UIGrid bldGrid;

    public Building[] buildingList;
    public float effectModifier = 2.0f;

    private List<BuildingGridController> gridControllers;

    void Awake() {
        DontDestroyOnLoad(gameObject);
        manageInstance();
        availableItems = buildingList;
        assignAvailableUpgradeIds();
    }

    public void ClearGridList() {
        if (gridControllers != null) {
            gridControllers.Clear();
        }
    }

	private void manageInstance() {
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
        // Scales the effects before loading levels. Each Start multiplies startingEffect by
        // effectModifier, so 3 becomes 6 with the default of 2.
        ApplyEffectModifiers();
        LoadAtLevels();
	}

    private void ApplyEffectModifiers() {
        foreach (Building bld in buildingList) {
            bld.startingEffect *= effectModifier;
        }
    }

    public void RefreshBuildingGridStates() {
        if (gridControllers != null) {
            foreach (BuildingGridController buildingController in gridControllers) {
                buildingController.RefreshState();
            }
        }
    }

    public void UpdateBuildingGridsInformation() {
        if (gridControllers != null) {
            foreach (BuildingGridController buildingController in gridControllers) {
                buildingController.UpdateBuildingInformation(guiAssetLoader);
            }
        }
    }

    private void ListBuildingForSale(Building bld) {
        GameObject gridItem = Instantiate(bldGridPrefab);

        BuildingGridController controller =
            gridItem.GetComponent<BuildingGridController>();
        gridControllers.Add(controller);

        // Reparents the row, then resets its local position and scale so it fits the grid;
        // Reposition later lays the rows out.
        gridItem.transform.parent = bldGrid.transform;
        gridItem.transform.localPosition = Vector3.zero;
        gridItem.transform.localScale = Vector3.one;

        // bld must be set before both calls: UpdateBuildingInformation returns early on null, and
        // Initialize subscribes only when bld is non-null.
        controller.bld = bld;
        controller.UpdateBuildingInformation(guiAssetLoader);
        controller.Initialize();
    }

    private void ListBuildingsForSale() {
        if (bldGridPrefab == null) {
            // The prefab is loaded once and cached across activations.
            bldGridPrefab = guiAssetLoader.LoadBuildingGridPrefab();
        }
        
        // Each activation starts a new list, so rows made by an earlier activation are no longer
        // refreshed by this manager.
        gridControllers = new List<BuildingGridController>();

        foreach(Building bld in buildingList) {
            ListBuildingForSale(bld);
        }

        bldGrid.Reposition();
        bldGrid.gameObject.SetActive(true);
    }

    public void ActivateUI() {
        // The grid has to be fetched first, because every row is parented to bldGrid.
        GetGrid();
        ListBuildingsForSale();
    }

    private void GetGrid() {
        bldGrid = guiAssetLoader
            .LoadUpgradesWindow()
            .GetComponent<UpgradesWindowManager>().buildingsGrid;
    }
}
