using UnityEngine;
using System;

public delegate void AchievementCompleteHandler(Achievement source);

/// <summary>
/// One achievement: its strategy, built from type in Begin, reports progress, and reaching the
/// criterion completes it. Progress is kept in PlayerData under the achievement's name.
/// </summary>
[Serializable]
public class Achievement
{
	public enum Type
	{
		Clicks,
		Energy,
		EPS,
		EnergyCollected,
		Lottery,
		Task,
		Meta,
	}

	public string name;
	public int tier;
	public Type type;
	public float criterion;
	public Sprite icon;
	/// <summary>
	/// For a Meta achievement, the identifier of the prerequisite whose changes it counts.
	/// </summary>
	public string metaPrerequisiteId;
	public bool isTelviViaAchievment;
	public uint telviViaId;

	public event AchievementCompleteHandler AchievementCompleteEvent;

	IAchievementStrategy strategy;
	float progress;
	bool completed;

	public float Progress
	{
		get { return progress; }
	}

	public bool Completed
	{
		get { return completed; }
	}

	public bool IsComplete()
	{
		return completed;
	}

	/// <summary>
	/// Loads the saved progress, builds the strategy for the type and starts it; saved progress at
	/// or past the criterion completes the achievement again without announcing it.
	/// </summary>
	public void Begin()
	{
		progress = Singleton<PlayerData>.Instance.LoadAchievementStatus(name);
		if (progress >= criterion)
		{
			completed = true;
			FireCompleteEvent();
		}
		strategy = CreateStrategy();
		strategy.Initialize(this, SetProgress);
	}

	IAchievementStrategy CreateStrategy()
	{
		switch (type)
		{
			case Type.Clicks:
				return new Achievement_Clicks();
			case Type.Energy:
				return new Achievement_Energy();
			case Type.EPS:
				return new Achievement_EPS();
			case Type.EnergyCollected:
				return new Achievement_EnergyCollected();
			case Type.Lottery:
				return new Achievement_Lottery();
			case Type.Task:
				return new Achievement_Task();
			default:
				return new Achievement_Meta(PrerequisiteManager.GetNewestManager().GetPrerequisite(metaPrerequisiteId));
		}
	}

	void SetProgress(float p)
	{
		if (completed)
		{
			return;
		}
		progress = p;
		if (progress >= criterion)
		{
			Complete();
		}
	}

	/// <summary>
	/// Marks the achievement done, saves it and announces it with the toast.
	/// </summary>
	public void Complete()
	{
		if (completed)
		{
			return;
		}
		completed = true;
		if (progress < criterion)
		{
			progress = criterion;
		}
		SaveProgress();
		Singleton<AchievementsToastController>.Instance.AnnounceCompletion(this);
		FireCompleteEvent();
	}

	public void ExecutePeriodic()
	{
		if (strategy != null)
		{
			strategy.ExecutePeriodic();
		}
	}

	public void SaveProgress()
	{
		Singleton<PlayerData>.Instance.SaveAchievementStatus(name, progress, true);
	}

	/// <summary>
	/// The descriptions come from the strategy, so they are there once Begin has run.
	/// </summary>
	public string GetDescription(bool twoLiner)
	{
		return strategy.GetDescription(criterion, twoLiner);
	}

	public string GetFullDescription()
	{
		return strategy.GetDescription(criterion, false, true);
	}

	void FireCompleteEvent()
	{
		if (AchievementCompleteEvent != null)
		{
			AchievementCompleteEvent(this);
		}
	}
}
