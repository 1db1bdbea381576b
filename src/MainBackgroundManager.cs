/*
 * Registers this object as the main background at start, relinks the hamster GameObject and the
 * clothing item relations, and reinitializes background switchers with switchableTargets. On
 * destroy it clears the hamster reference and hides the image of each group's active item.
 */
using UnityEngine;

public class MainBackgroundManager : MonoBehaviour 
{
    public GameObject[] switchableTargets;

    void Start()
    {
        ScriptPool.GetInstance().mainBackground = gameObject;

        ReactivateClothing();

        BackgroundObjectSwitcherDispatcher.Instance.ReinitializeSwitchers(switchableTargets);
    }

    void Update()
    {

    }

    private void ReactivateClothing()
    {
        ScriptPool.ForceUpdateHamsterGO();

        GameObject itemGroupsObject = ScriptPool.GetInstance().itemGroupsObject;

        // Without an item group holder there are no clothing relations to rebuild.
        if (itemGroupsObject == null) { return; }

        ItemGroup[] groups = itemGroupsObject.GetComponents<ItemGroup>();

        foreach (ItemGroup group in groups)
        {
            group.ReInitializeItemRelations();
        }
    }

    void OnDestroy()
    {
        GameObject itemGroupsObject = ScriptPool.GetInstance().itemGroupsObject;
        
        // The hamster reference is cleared before the groups are walked, even when no item groups
        // object exists.
        ScriptPool.NullifyHamsterGO();
        
        if (itemGroupsObject == null) { return; }
        
        ItemGroup[] groups = itemGroupsObject.GetComponents<ItemGroup>();
        
        foreach (ItemGroup group in groups)
        {
            Item activeItem = group.GetCurrentActiveItem();
            if(activeItem != null)
            {
                activeItem.ShowImage = false;
            }
        }
    }
}
