/*
 * Prerequisite that is met when a named building reaches a required level; IsMet reads the
 * building's current level on each call, and this class raises no status event of its own.
 */
using UnityEngine;
using System;

[Serializable]
public class BuildingLevelPrerequisite : SimplePrerequisite
{
	public Building targetBuilding;
	public int requiredLevel;
	
	public BuildingLevelPrerequisite (string bname, int level, string id, string enhancement_id)
	{
		SetTargetBuilding(bname);
		requiredLevel = level;
		
		prerequisiteType = Type.BuildingLevel;
		identifier = id;
		details.targetBuildingName = bname;
		details.level = level;
		enhancement	= EnhancementList.GetEnhancementByName(enhancement_id, this);
	}
	
	void SetTargetBuilding (string bname)
	{
		int i  = BuildingManager.Instance.GetIdFromName(bname);
		// A negative id means the name is unknown; targetBuilding is then null and IsMet reports
		// met.
		if (i >= 0)
		{
			targetBuilding = BuildingManager.Instance.buildingList[i];
		}
		else
		{
			Debug.LogWarning("Building " + bname + " does not exist!");
			targetBuilding = null;
		}
	}

	public override bool IsMet ()
	{
		if (targetBuilding == null)
			return true;
		
		if (targetBuilding.level >= requiredLevel)
			return true;
		
		return false;
	}
}
