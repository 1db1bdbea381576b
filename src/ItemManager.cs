/*
 * A single ItemManager survives scene loads; it hands its item list to the base class as the
 * available upgrades and builds the shop grid for those items. Awake keeps the first instance and
 * assigns ids, and Start loads saved levels. ActivateUI finds the items grid in the upgrades
 * window and creates one grid controller row per item. It keeps those controllers so later refresh
 * and information calls reach every row. Setting EnergyPerPeriod also passes the value to
 * EnergyManager as the per-click item bonus.
 */
using UnityEngine;
using System.Collections.Generic;


public class ItemManager : UpgradeManager ,IMenuManager
{
    public static ItemManager Instance = null;

    public override float EnergyPerPeriod 
    { 
        get {
            return epp;
        } 
        set {

            // EnergyManager is updated before the backing field changes.
            EnergyManager.Instance.UpdateEnergyPerClickItemBonus(value);
            epp = value;
        }
    }

    GameObject itemGridPrefab;
    public UIGrid itemGrid;

    public Item[] itemList;

    /// <summary>
    /// Null until ActivateUI runs; the refresh and update methods do nothing while it is null.
    /// </summary>
    List<ItemGridController> gridControllers = null;

    
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        manageInstance();

        availableItems = itemList;

        assignAvailableUpgradeIds();

    }

    void manageInstance()
    {
        if (Instance == null) Instance = this;
        else Destroy(gameObject);
    }


    void Start()
    {
        LoadAtLevels();
    }


    public void ClearGridList()
    {
        if(gridControllers != null) gridControllers.Clear();
    }

    public void RefreshItemGridStates()
    {
        if (gridControllers != null)
        foreach (ItemGridController grid in gridControllers)
        {
            grid.RefreshState();
        }
    }

    public void UpdateItemGridsInformation()
    {
        if (gridControllers != null)
        foreach (ItemGridController grid in gridControllers)
        {
            grid.UpdateItemInformation(base.guiAssetLoader);
        }
    }

    void ListItemForSale(Item itm)
    {
        GameObject go = Instantiate(itemGridPrefab);
        ItemGridController gridcontr = go.GetComponent<ItemGridController>();

        gridControllers.Add(gridcontr);        
        
        // Parenting with zero position and unit scale gives the grid's Reposition a clean start
        // for laying out the row.
        go.transform.parent = itemGrid.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        gridcontr.item = itm;

        gridcontr.UpdateItemInformation(base.guiAssetLoader);
        gridcontr.Initialize();
    }

    void ListItemsForSale()
    {
        // The prefab is loaded once and reused for later calls.
        if (itemGridPrefab == null) itemGridPrefab = guiAssetLoader.LoadItemGridPrefab();

        // The new list replaces the old one, so only rows created by this call receive later
        // refresh and update calls.
        gridControllers = new List<ItemGridController>();
        foreach (Item itm in itemList) ListItemForSale(itm);
        itemGrid.Reposition();

        itemGrid.gameObject.SetActive(true);
    }

    #region IMenuManager methods

    public void ActivateUI()
    {
        GetGrid();
        ListItemsForSale();
    }

    void GetGrid()
    {
        itemGrid = guiAssetLoader.LoadUpgradesWindow().GetComponent<UpgradesWindowManager>().itemsGrid;
    }
    #endregion

}
