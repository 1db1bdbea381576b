/*
 * Combines several prerequisites into one that is met only when every part is met. Parts come
 * either from AddPartPrerequisite or, for inspector-set instances, from Initialize resolving
 * partPrerequisiteNames through the PrerequisiteManager. Each part's OnStatusChanged triggers a
 * check that compares IsMet with the last recorded state, and only a flip raises this object's
 * OnStatusChanged; OnLocalStatusChanged fires on every part change.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class ComplexPrerequisite : IEnhancementHost, IPrerequisite
{
	public string identifier;
	public string enhancementId;
	protected IEnhancement enhancement;
	public event PrerequisiteStatusChangedEventHandler OnStatusChanged;
	public event PrerequisiteStatusChangedEventHandler OnLocalStatusChanged;
	List<IPrerequisite> partPrerequisites;
	bool stateAtLastStatusChange;
	public string [] partPrerequisiteNames;
	
	/// <summary>
	/// The base part is added and subscribed here; SubscribeForOnChangedEvents subscribes each part
	/// once.
	/// </summary>
	public ComplexPrerequisite (string id, IPrerequisite basePrereq, string enhancementId = "")
	{
		AddPartPrerequisite(basePrereq);
		identifier = id;
		enhancement = EnhancementList.GetEnhancementByName(enhancementId, this);
		
		SubscribeForOnChangedEvents();
	}
	
	public void AddPartPrerequisite (IPrerequisite prereq)
	{
		if (partPrerequisites == null)
		{
			partPrerequisites = new List<IPrerequisite>();
		}
		partPrerequisites.Add(prereq);
		SubscribeForOnChangedEvent(prereq);
	}
	
	/// <summary>
	/// A null or empty list counts as met; the loop stops at the first unmet part.
	/// </summary>
	public bool IsMet()
	{
		if (partPrerequisites == null)
			return true;
		
		foreach (var prereq in partPrerequisites)
		{
			if (!prereq.IsMet())
				return false;
		}
		
		return true;
	}
	
	public string GetIdentifier ()
	{
		return identifier;
	}
	
	public void Initialize (PrerequisiteManager manager, string enhancementId = "")
	{
		// Replaces any earlier list, so parts added before this call are dropped; each name must
		// already be registered in the manager.
		partPrerequisites = new List<IPrerequisite>();
		foreach (var name in partPrerequisiteNames)
		{
			partPrerequisites.Add(manager.GetPrerequisite(name));
		}
		enhancement = EnhancementList.GetEnhancementByName(enhancementId, this);
		SubscribeForOnChangedEvents();
	}
	
	void SubscribeForOnChangedEvents()
	{
		foreach (var prereq in partPrerequisites)
		{
			prereq.OnStatusChanged -= FireLocalStatusChangedEvent;
			prereq.OnStatusChanged += FireLocalStatusChangedEvent;
		}
	}
	
	void SubscribeForOnChangedEvent (IPrerequisite prereq)
	{
		prereq.OnStatusChanged += FireLocalStatusChangedEvent;
	}
	
	public void CheckCompletionStatus ()
	{
		// stateAtLastStatusChange starts false, so the first check with all parts met counts as a
		// change: it raises OnStatusChanged, applies the enhancement and records true; a part that
		// later becomes unmet flips it back and raises the event again.
		if (stateAtLastStatusChange != IsMet())
		{
			OnComplete();
		}
		stateAtLastStatusChange = IsMet();
	}
	
	void FireLocalStatusChangedEvent ()
	{
		CheckCompletionStatus();
		if (OnLocalStatusChanged != null)
			OnLocalStatusChanged();
	}
	
	void FireStatusChangedEvent ()
	{
		if (OnStatusChanged != null)
			OnStatusChanged();
	}
	
	public virtual void AcceptEnhancementIncompleteMessage (float timeRemainder)
	{
	}
	
	public virtual void AcceptEnhancementCompleteMessage ()
	{
	}
	
	/// <summary>
	/// The enhancement is applied when the prerequisite becomes met; it is never removed here.
	/// </summary>
	void OnComplete()
	{
		FireStatusChangedEvent();
		if (enhancement != null && IsMet())
			enhancement.ApplyEffect();
	}
}
