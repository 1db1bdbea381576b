/*
 * Serializable base for single-condition prerequisites, filled in the inspector with a Type, a
 * DataObject and identifiers. CreatePrerequisite turns that data into the matching subclass, and
 * subclasses call ControlEnhancementStatus to apply or remove their enhancement according to
 * IsMet.
 */
using UnityEngine;
using System;

[Serializable]
public class SimplePrerequisite : IEnhancementHost, IPrerequisite
{
	public string identifier;
	public string enhancementId;
	protected IEnhancement enhancement;
	
	public Type prerequisiteType;
	public DataObject details;
	
	public virtual event PrerequisiteStatusChangedEventHandler OnStatusChanged;
	
	public virtual bool IsMet ()
	{
		// The base object only holds data; calling IsMet on it throws.
		throw new System.NotImplementedException("Must be overriden. If inspector understood abstracts, this would be abstract...");
	}
	
	[Serializable]
	public struct DataObject
	{
		/// <summary>
		/// Shared by the item and building kinds; each kind reads only its own name field.
		/// </summary>
		public int level;
		public string targetItemName;
		public string targetBuildingName;
		public string targetAchievementName;
	}
	
	public enum Type
	{
		ItemLevel,
		BuildingLevel,
		AchievementEarned,
	}
	
	public static SimplePrerequisite CreatePrerequisite (Type t, DataObject d,string id, string enhancement_id = "")
	{
		switch (t)
		{
			case Type.AchievementEarned:
				return new AchievementPrerequisite(d.targetAchievementName, id, enhancement_id);
			
			
			case Type.BuildingLevel:
				return new BuildingLevelPrerequisite(d.targetBuildingName, d.level, id, enhancement_id);
			
			
			case Type.ItemLevel:
				return new ItemLevelPrerequisite(d.targetItemName, d.level, id, enhancement_id);
			
			// An unrecognized type returns null, which the PrerequisiteManager skips.
			default:
				return null;
		}
	}
		
	public string GetIdentifier ()
	{
		return identifier;
	}
	
	public virtual void AcceptEnhancementIncompleteMessage (float timeRemainder)
	{
	}
	
	public virtual void AcceptEnhancementCompleteMessage ()
	{
	}
	
	protected void ControlEnhancementStatus()
	{
		if (enhancement == null)
			return;
		if (IsMet())
		{
			enhancement.ApplyEffect();
		}
		else
		{
			enhancement.RemoveEffect();
		}
	}
}
