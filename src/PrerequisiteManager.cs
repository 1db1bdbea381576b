/*
 * Builds the lookup of all prerequisites by identifier from inspector arrays, then hands itself to
 * the item and building managers. Simple entries are replaced by concrete subclasses before
 * registration. Complex ones are registered afterwards, so their part names can resolve to the
 * simple ones and to complex ones earlier in the array.
 */
using UnityEngine;

using System.Collections.Generic;

public class PrerequisiteManager : MonoBehaviour
{
	static PrerequisiteManager instance;
	
	Dictionary<string, IPrerequisite> prerequisiteDict;
	public SimplePrerequisite [] simplePrerequisites;
	public ComplexPrerequisite [] complexPrerequisites;
	
	bool isInited;
	
	void Awake ()
	{
	}
	
	void Start ()
	{
		Initialize();
	}
	
	void Initialize ()
	{
		if (isInited)
		{
			return;
		}
		
		if (instance == null)
		{
			// The first manager to initialize stays the static instance that GetNewestManager
			// returns.
			instance = this;
		}
		prerequisiteDict = new Dictionary<string, IPrerequisite>();
		RegisterSimplePrerequisites();
		RegisterComplexPrerequisites();
		
		ItemManager.Instance.ApplyPrerequisites(this);
		BuildingManager.Instance.ApplyPrerequisites(this);
		
		isInited = true;
	}
	
	void RegisterSimplePrerequisites ()
	{
		for (int i = 0; i < simplePrerequisites.Length; i++) 
		{
			// The serialized base object cannot evaluate IsMet, so each entry is rebuilt as its
			// typed subclass; an unknown type yields null and is skipped.
			simplePrerequisites[i] = Concreticize(simplePrerequisites[i]);
			
			if (simplePrerequisites[i] == null)
			{
				continue;
			}
			// A repeated identifier overwrites the earlier entry.
			prerequisiteDict[simplePrerequisites[i].GetIdentifier()] = simplePrerequisites[i];
		}
	}
	
	void RegisterComplexPrerequisites ()
	{
		foreach (var prereq in complexPrerequisites)
		{
			prereq.Initialize(this, prereq.enhancementId);
			prerequisiteDict[prereq.GetIdentifier()] = prereq;
		}
	}
	
	public IPrerequisite GetPrerequisite (string identifier)
	{
		if (prerequisiteDict.ContainsKey(identifier))
		{
			return prerequisiteDict[identifier];
		}
		
		return null;
	}
	
	public SimplePrerequisite Concreticize (SimplePrerequisite s)
	{
		return SimplePrerequisite.CreatePrerequisite(s.prerequisiteType, s.details, s.identifier, s.enhancementId);
	}
	
	public void ShowAllPrerequisites ()
	{
		foreach (var p in prerequisiteDict)
		{
			Debug.Log("{" + p.Key + ":" + p.Value.IsMet() + "}");
		}
	}
	
	public static PrerequisiteManager GetNewestManager()
	{
		return instance;
	}
}
