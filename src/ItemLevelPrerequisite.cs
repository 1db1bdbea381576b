/*
 * Prerequisite that is met when a named item reaches a required level. It listens to the item's
 * OnLevelChanged and, through CheckLevel, raises OnStatusChanged and applies or removes the
 * enhancement only when the met state flips.
 */
using UnityEngine;
using System;

[Serializable]
public class ItemLevelPrerequisite : SimplePrerequisite
{
	public Item targetItem;
	public int requiredLevel;
	
	public override event PrerequisiteStatusChangedEventHandler OnStatusChanged;
	bool stateAtLastItemLevelChange;
	
	public ItemLevelPrerequisite (string iname, int level, string id, string enhancement_id = "")
	{
		SetTargetItem(iname);
		requiredLevel = level;
		
		prerequisiteType = Type.ItemLevel;
		identifier = id;
		details.targetItemName = iname;
		details.level = level;
		
		if (targetItem != null)
			targetItem.OnLevelChanged += CheckLevel;
		
		// Records the starting state, so later level changes trigger only when it flips; a missing
		// item counts as met.
		CheckLevel(targetItem);
		
		enhancement	= EnhancementList.GetEnhancementByName(enhancement_id, this);
	}
	
	void SetTargetItem (string iname)
	{
		int i  = ItemManager.Instance.GetIdFromName(iname);
		if (i >= 0)
		{
			targetItem = ItemManager.Instance.itemList[i];
		}
		else
		{
			Debug.LogWarning("Item " + iname + " does not exist!");
			targetItem = null;
		}
	}

	public override bool IsMet ()
	{
		if (targetItem == null)
			return true;
		
		if (targetItem.level >= requiredLevel)
			return true;
		
		return false;
	}
	
	public void CheckLevel (Item i)
	{
		// The item argument is unused and targetItem is re-read. Example with requiredLevel 3:
		// going from level 2 to 3 flips false to true and fires, while going from 3 to 4 does
		// nothing.
		if (stateAtLastItemLevelChange != IsMet())
		{
			FireOnStatusChangedEvent();
			ControlEnhancementStatus();
		}
		stateAtLastItemLevelChange = IsMet();
	}
	
	public void FireOnStatusChangedEvent()
	{
		if (OnStatusChanged != null)
		{
			Debug.Log("ILvl upgraded");
			OnStatusChanged();
		}
	}
}
