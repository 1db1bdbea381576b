/*
 * Builds one prototype enhancement per configured record when the component wakes, keyed by record
 * name in a static dictionary that all instances share. Callers look a prototype up by name and
 * get back their own clone, bound to the host they pass in.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnhancementList : MonoBehaviour {
	public EnhancementData[] enhancementsData;
	static private Dictionary<string, IEnhancement> enhancements;

	void Awake()
	{
		CreateEnhancements();
	}

	void CreateEnhancements()
	{
		if(enhancements == null)
		{
			enhancements = new Dictionary<string, IEnhancement>();
		}
		
		foreach(EnhancementData data in enhancementsData)
		{
			IEnhancement newEnhancement = EnhancementData.EnhancementFactory(data);
			// The indexer overwrites, so a repeated name keeps only the last record's enhancement.
			enhancements[data.name] = newEnhancement;
		}
	}

	/// <summary>
	/// Needs some instance to have run Awake first; otherwise the dictionary is still null and
	/// ContainsKey throws. A name that is missing, or stored as null, gives null.
	/// </summary>
	static public IEnhancement GetEnhancementByName(string name, IEnhancementHost host)
	{
		if(enhancements.ContainsKey(name))
		{
			if(enhancements[name] == null)
			{
				return null;
			}

			// A clone is handed out so the shared prototype is never bound to a host.
			IEnhancement enhCopy = enhancements[name].Clone();
			enhCopy.SetHost(host);
			return enhCopy;
		}
		else
		{
			return null;
		}
	}
}
