/*
 * Keeps one picture visible per group of items, held by the highest-ranked member that has a level
 * above zero. Start builds a map from each itemData name to its item and rank (its array index),
 * and subscribes to each found item's level changes. It can then chain level prerequisites so each
 * item depends on the one before it, and it restores the saved top item and attaches image parts.
 * A level change from an item of equal or higher rank than the active one hides the old picture,
 * shows the new one, saves its name under the group name and raises OnPictureActivated.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemGroup : MonoBehaviour
{
    public string groupName;
    /// <summary>
    /// When set, Start makes each item in itemData order require the previous item to reach its
    /// requiredPreviousLevel.
    /// </summary>
    public bool oneByOneGroupEnabling;
    public ItemData[] itemData;
    public ItemAttachment.AttachmentPart mainAttachmentPart;
    public ItemAttachment.AttachmentPart[] attachmentParts;

    [System.Serializable]
    public struct ItemData
    {
        public string name;
        public int requiredPreviousLevel;
    }



    /// <summary>
    /// A name that ItemManager cannot find still gets an entry, with a null item. A repeated name
    /// overwrites the earlier entry, so the later index becomes its rank.
    /// </summary>
    private Dictionary<string, GroupedItem> memberItems;

    /// <summary>
    /// Stays null until the first activation; once set, it is a key of memberItems.
    /// </summary>
    private string currentActiveItemName = null;

    private bool isInited = false;
    /// <summary>
    /// While true, the active item may be activated again and its previous picture is not hidden.
    /// </summary>
    private bool reiniting = false;


    #region EVENTS

    public delegate void NewPictureActivatedHandler(Item i, ItemGroup source);
    public event NewPictureActivatedHandler OnPictureActivated;

    #endregion

    /// <summary>
    /// Order matters: SetName fixes the name used for prerequisite ids and saved keys, and the map
    /// must exist before prerequisites, restore and attachments look items up.
    /// </summary>
    private void Start()
    {
        SetName();
        EnlistItemsByNames();

        if(oneByOneGroupEnabling) SetUpGroupPrerequisites();
        InitializeItemRelations();
        isInited = true;
    }

    private void InitializeItemRelations()
    {
        RestoreTopItemPicture();
        SetUpItemImageAttachments();
    }

    public void ReInitializeItemRelations()
    {
        // Before Start the map does not exist yet, so the call does nothing.
        if (!isInited) return;

        reiniting = true;
        InitializeItemRelations();
        reiniting = false;
    }

    public Item GetCurrentActiveItem()
    {
        if (currentActiveItemName == null) return null;

        return memberItems[currentActiveItemName].item; 
    }

    #region PREREQUISITE_INIT

    private void SetUpGroupPrerequisites()
    {
        // The first item has no predecessor, so its requirement is forced to zero.
        itemData[0].requiredPreviousLevel = 0;

        // For example, with requiredPreviousLevel 3 at index 2, item 2 is locked until item 1
        // reaches level 3. Items that were not found get no prerequisite but still act as the
        // predecessor by name.
        for (int i = 1; i < memberItems.Count; i++)
        {
            if (memberItems[itemData[i].name].item == null) continue;
            AddPrerequisite(itemData[i-1].name, itemData[i].requiredPreviousLevel, itemData[i].name);
        }

    }

    private void AddPrerequisite(string prereqIName, int levelReq, string item_id)
    {
        SimplePrerequisite.DataObject parameters = new SimplePrerequisite.DataObject();
        parameters.level = levelReq;
        parameters.targetItemName = prereqIName;

        // The prerequisite id joins the group name and the item name with no separator: group
        // "Tools" and item "Drill" give "ToolsDrill".
        IPrerequisite prereq = SimplePrerequisite.CreatePrerequisite(SimplePrerequisite.Type.ItemLevel, parameters, groupName + item_id, string.Empty);
        memberItems[item_id].item.AddGroupPrerequisite(prereq);
    }


    #endregion

    private void EnlistItemsByNames()
    {
        memberItems = new Dictionary<string, GroupedItem>();

        for (int i = 0; i < itemData.Length; i++)
        {            
            memberItems[itemData[i].name] = new GroupedItem();            

            Item item = GetItemByName(itemData[i].name);
            // Only items that exist are subscribed; missing ones never trigger a picture change.
            if (item != null) item.OnLevelChanged += OnItemUpgraded;


            memberItems[itemData[i].name].item = item;
            memberItems[itemData[i].name].rank = i;
        }
    }

    private Item GetItemByName(string iname)
    {
        int id = ItemManager.Instance.GetIdFromName(iname);
        if (id >= 0) return ItemManager.Instance.itemList[id];

        Debug.LogWarning("Item " + iname + " does not exist!");
        return null;
    }

    /// <summary>
    /// Shared by all groups, so unnamed groups become Itemgroup_1, Itemgroup_2 and so on in the
    /// order their Start runs.
    /// </summary>
    private static int unnamedIds = 0;
    private void SetName()
    {
        if (groupName == string.Empty || groupName == null)
        {
            groupName = "Itemgroup_" + (++unnamedIds);
        }
    }

    private void OnItemUpgraded(Item i)
    {
        // An item at level zero or below never takes the picture.
        if (i.level <= 0) return;

        if (memberItems[i.name] == null) return;
        // Repeated level-ups of the already active item are ignored, except during
        // re-initialization, when the saved item must be shown again.
        if (i.name == currentActiveItemName && !reiniting) return;

        if (currentActiveItemName == null) ActivateItemPicture(i);
        else
        {
            // A lower rank never replaces the active item. For example, with rank 2 active, a
            // level-up at rank 1 is ignored and one at rank 3 takes over.
            if (memberItems[i.name].rank < memberItems[currentActiveItemName].rank) return;
            ActivateItemPicture(i);
        }
    }

    private void ActivateItemPicture(Item i)
    {
        // The new picture is turned on only when ScriptPool.GetHamsterGameObject returns an
        // object; the name is recorded, saved and announced either way.
        if (ScriptPool.GetHamsterGameObject() != null) i.ShowImage = true;

        if(currentActiveItemName != null && !reiniting) memberItems[currentActiveItemName].item.ShowImage = false;

        currentActiveItemName = i.name;

        // The saved name is what RestoreTopItemPicture reads on the next Start, keyed by this
        // group's name.
        PlayerData.Instance.SaveItemGroupTopItemName(groupName, i.name, true);
        FirePictureActivationEvent(i, this);
    }

    private void RestoreTopItemPicture()
    {
        string iname = PlayerData.Instance.LoadItemGroupTopItemName(groupName);
        // An empty string means no top item was saved. Otherwise the saved item goes through
        // OnItemUpgraded, so it is shown only if its level is still above zero.
        if (iname == string.Empty) return;

        Item i = memberItems[iname].item;
        OnItemUpgraded(i);
    }

    #region IMAGE_ATTACHMENT

    private void SetUpItemImageAttachments()
    {
        // Every found item gets the main part first, then each additional part together with its
        // index.
        foreach (var item in memberItems) if (item.Value.item != null) SetUpMainItemImageAttachment(item.Value.item);

        if (attachmentParts != null)
            foreach (var item in memberItems) if (item.Value.item != null) SetUpAdditionalItemImageAttachments(item.Value.item);
    }

    private void SetUpMainItemImageAttachment(Item i)
    {
        i.SetItemImageAttachmentPart(mainAttachmentPart);
    }

    private void SetUpAdditionalItemImageAttachments(Item item)
    {
        // Passes true and the slot index, so each extra part keeps its own position in the list.
        for (int i = 0; i < attachmentParts.Length; i++) item.SetItemImageAttachmentPart(attachmentParts[i], true, i);
    }

    #endregion

    private class GroupedItem
    {
        public Item item;
        public int rank;
    }

    #region EVENT_FIRE

    private void FirePictureActivationEvent(Item i, ItemGroup source)
    {
        if(OnPictureActivated != null) OnPictureActivated(i, source);
    }

    #endregion 
}
