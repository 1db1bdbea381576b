/*
 * Owns the product list and the store grid. Awake starts the UM billing connection, places
 * noAdsItem at the front of products and indexes everything by id. The connection callback marks
 * products available from the store's list, copies the store price, name and consumable flag, and
 * raises InitComplete on success. ActivateUI later builds a tile for each available or fake
 * product, links associated tiles and applies any disables queued before the grid existed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using GameTroopers.Store;

//manages the list of all products
public class InAppManager : MonoBehaviour, IMenuManager {
    public delegate void NoParamEvent();

	/// <summary>
	/// Ids disabled before the grid was built; they are applied at the end of SetUpInAppGrids.
	/// </summary>
	List<string> iapsToDisable = new List<string> ();


    /// <summary>
    /// Raised after a successful billing connection; handlers added after it fired are not called
    /// for it.
    /// </summary>
    event NoParamEvent InitComplete;
    
    public InAppProduct[] products;
    public InAppProduct noAdsItem;
    private Dictionary<string, InAppProduct> productDict;

    public GUIAssetLoader guiAssetLoader;

    UIGrid gridInner;
    private UIGrid grid
    {
        get {
            if (gridInner == null) {
                // Loaded on first use through the asset loader's in-app window.
                gridInner = GetGrid (false);
            }
            return gridInner;
        }
        set { gridInner = value;}
    }

    bool isFake = false;
    bool isGettingFakeProducts = false;

    bool inited = false;

    GameObject gridPrefab;
    GameObject gridPrefabEne;

    List<InAppGridItem> gridItems;

    List<UM_InAppProduct> umIAPs = new List<UM_InAppProduct>();

    public bool billingConnected{
        get;
        private set;
    }

    void Awake() {
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectionAction;
		UM_InAppPurchaseManager.Client.Connect ();
        SetUpProductArray();
        SetUpProductDict();
        noAdsItem.Initialize();
        InitializeProducts();
    }

	void OnBillingConnectionAction(UM_BillingConnectionResult result) {
		UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectionAction;
		// Every product becomes unavailable until the store's list confirms it, except noAdsItem,
		// which is marked available on any result.
		ClearIAPList ();
        noAdsItem.MakeAvailableOnStore();
		if(result.isSuccess) {
			billingConnected = true;
			umIAPs = UM_InAppPurchaseManager.InAppProducts;
			foreach (UM_InAppProduct umIAP in umIAPs) {
				SyncProductWithStore (umIAP);
			}
			inited = true;
			if (InitComplete != null) {
				InitComplete ();
			}
		}
        else {
            // billingConnected stays false and only noAdsItem remains available.
            billingConnected = false;
        }
    }

	void SyncProductWithStore(UM_InAppProduct storeProd) {
		InAppProduct ourProd;
		// Store products whose ids are not in productDict are ignored.
		if ((ourProd = GetProductById (storeProd.id)) != null) {
			ourProd.priceString = storeProd.LocalizedPrice;
			ourProd.name = storeProd.DisplayName;
			// Non-consumable store products become one-time items, which get the sold look after
			// purchase.
			ourProd.isOneTimeItem = !storeProd.IsConsumable;
			ourProd.IsFake = isFake;
            ourProd.MakeAvailableOnStore();
		}
	}

    public void ActivateUI()
    {
        SetUpInAppGrids();
    }

    private void SetUpInAppGrids()
    {
        gridItems = new List<InAppGridItem>();
        gridPrefab = guiAssetLoader.LoadInAppGridPrefab();
        gridPrefabEne = guiAssetLoader.LoadInAppGridEnePrefab();
        foreach (InAppProduct prod in products)
        {
            // Fake products get a tile even when the store did not list them; the tile shows as
            // unavailable.
            if (!prod.IsAvailableOnStore() && !prod.IsFake)
            {
                continue;
            }
            if (prod.effectType == InAppProduct.InAppEffectClass.EnergyModifier)
            {
                SetUpInAppGrid(prod, gridPrefabEne);
            }
            else
            {
                SetUpInAppGrid(prod, gridPrefab);
            }
        }
        SetUpGridAssociations();
        grid.Reposition();
        grid.gameObject.SetActive(true);
        // Runs after the tiles exist, so DisableInApp can now reach them.
        while (iapsToDisable.Count > 0) {
            DisableInApp (iapsToDisable[0]);
            iapsToDisable.RemoveAt (0);
        }
    }

    private void SetUpInAppGrid(InAppProduct product, GameObject gridPrefab)
    {
        // NGUITools.AddChild instantiates the prefab under the grid.
        GameObject inAppgridItem = NGUITools.AddChild(grid.gameObject, gridPrefab);
        InAppGridItem gridComp = inAppgridItem.GetComponent<InAppGridItem>();
        gridComp.assetLoader = guiAssetLoader;
        gridItems.Add(gridComp);
        // The tile is filled before the product is initialized and linked; the controlledGridItem
        // setter then links the effect to the tile and marks it unavailable if the product is
        // fake.
        gridComp.Initialize(product);
        product.Initialize();
        product.controlledGridItem = gridComp;
    }

    private void SetUpGridAssociations()
    {
        // Every available product received a tile in SetUpInAppGrids, so controlledGridItem is set
        // here.
        foreach (InAppProduct p in from x in products where x.IsAvailableOnStore() select x)
        {
            if (p.associatedProducts != null)
            {
                foreach (string pid in p.associatedProducts)
                {
                    InAppProduct consumer = GetProductById(pid);
                    if (consumer != null && consumer.controlledGridItem != null)
                    {
                        p.controlledGridItem.AddAssociatedItem(consumer.controlledGridItem);
                    }
                }
            }
            // Finalizing after the links are added lets a purchased product disable its associated
            // tiles.
            p.controlledGridItem.FinalizeInitialization();
        }
    }

    public InAppProduct GetProductById(string id)
    {
        // Returns null for an unknown id, or if productDict has not been built yet.
        if (productDict != null && productDict.ContainsKey(id))
        {
            return productDict[id];
        }
        return null;
    }

    private void SetUpProductArray()
    {
        // For example, 4 configured products become 5, with noAdsItem at index 0; this runs once
        // from Awake, before the dictionary is built.
        InAppProduct[] p = new InAppProduct[products.Length + 1];
        p[0] = noAdsItem;
        Array.Copy(products, 0, p, 1, products.Length);
        products = p;
    }

    private void SetUpProductDict()
    {
        productDict = new Dictionary<string, InAppProduct>();
        foreach (InAppProduct p in products)
        {
            // Dictionary.Add throws on a duplicate id, so product ids must be unique.
            productDict.Add(p.id, p);
        }
    }

    public void RefreshGrid()
    {
        foreach (InAppProduct p in products)
        {
            p.ForceGridItemRefresh();
        }
    }

    UIGrid GetGrid(bool hide=false)
    {
        return guiAssetLoader.LoadInAppsWindow().GetComponent<InAppsWindowManager>().itemsGrid;
    }

    private void ClearIAPList()
    {
        foreach (KeyValuePair<string, InAppProduct> it in productDict)
        {
            it.Value.MakeUnavailableOnStore();
        }
    }

    private void InitializeProducts()
    {
        foreach (InAppProduct it in products)
        {
            // Only enhancement-driven products are set up in Awake; the others initialize when
            // their tile is built or on purchase.
            if (it.inAppType == InAppProductEffectType.EnhancementDriven)
            {
                it.Initialize();
            }
        }
    }

	public void DisableInApp(string iapID)
	{
        if (gridItems != null)
        {
            InAppGridItem itemToUpdate = gridItems.Find(x => x.product.id == iapID);
            if (itemToUpdate != null)
            {
                itemToUpdate.Disable();
            }
        }
        else
        {
            // Before the grid exists, the id is queued once; EnableInApp removes it from the
            // queue.
            if (!iapsToDisable.Contains(iapID))
            {
                iapsToDisable.Add(iapID);
            }
        }
	}

    public void EnableInApp(string iapID)
    {
        if (gridItems != null)
        {
            InAppGridItem itemToUpdate = gridItems.Find(x => x.product.id == iapID);
            if (itemToUpdate != null)
            {
                itemToUpdate.Enable();
            }
        }
        else
        {
            if (iapsToDisable.Contains(iapID))
            {
                iapsToDisable.Remove(iapID);
            }
        }
    }

    public bool IsIapPurchased(string iapID)
    {
        InAppProduct iap = GetProductById(iapID);
        if (iap != null)
        {
            // Purchase state is stored by product name; unknown ids read as not purchased.
            return Singleton<PlayerData>.Instance.LoadInAppPurchaseState(iap.name);
        }
        return false;
    }

    public void SubscribeToInitEvent(NoParamEvent method){
        InitComplete+=method;
    }

    public void UnsubFromInitEvent(NoParamEvent method){
        InitComplete-=method;
    }

}
