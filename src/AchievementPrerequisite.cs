/*
 * Makes a prerequisite met once a named achievement is completed, looking it up through the
 * AchievementManager on the object tagged MainController. The constructor subscribes to the
 * achievement's completion event. Each completion, and an already-met state at construction,
 * applies or removes the enhancement and raises OnStatusChanged.
 */
using UnityEngine;

public class AchievementPrerequisite : SimplePrerequisite
{
	public Achievement targetAchievement;
	
	AchievementManager manager;
	
	public override event PrerequisiteStatusChangedEventHandler OnStatusChanged;
	
	public AchievementPrerequisite (string aname, string id, string enhancement_id)
	{
		manager = GameObject.FindGameObjectWithTag("MainController").GetComponent<AchievementManager>();
		
		GetTargetAchievementFromName(aname);
		
		prerequisiteType = Type.AchievementEarned;
		identifier = id;
		details.targetAchievementName = aname;
		enhancement = EnhancementList.GetEnhancementByName(enhancement_id, this);
		
		// The enhancement is assigned just above, so an achievement that is already complete, or
		// missing, applies it right away.
		if (IsMet())
		{
			FireStatusChangedEvent(targetAchievement);
		}
	}
	
	public override bool IsMet()
	{
		if (targetAchievement == null)
			return true;
		
		if (targetAchievement.Completed)
			return true;
		
		return false;
	}
	
	void FireStatusChangedEvent (Achievement source)
	{
		ControlEnhancementStatus();
		if (OnStatusChanged != null)
			OnStatusChanged();
	}
	
	void GetTargetAchievementFromName (string aname)
	{	
		targetAchievement = manager.GetAchievementByName(aname);
		if (targetAchievement == null)
		{
			Debug.LogWarning("Achievement " + aname + " does not exist!");
		}
		else
		{
			targetAchievement.AchievementCompleteEvent += FireStatusChangedEvent;
		}
	}
}
