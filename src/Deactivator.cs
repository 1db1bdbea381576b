/*
 * Keeps a list of IDeactivatable items and turns them off or on as a group. A disable request from
 * a listed caller turns off every other item and sets a lock that blocks the exclusive requests.
 * Only a listed caller's enable request clears the lock. The flag disablingInProgress makes a
 * repeat disable or enable do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Deactivator : Singleton<Deactivator>, IDeactivator {
	private List<IDeactivatable> managedItems;
	private bool disablingInProgress;
	private bool locked;

	public void ProcessDisableRequest (IDeactivatable caller) {
		if(!managedItems.Contains(caller))
			return;

		Disable(caller);
		// The lock is set even when Disable returned early.
		locked = true;
	}

	public void ProcessExclusiveDisableRequest () {
		if(locked)
			return;

		Disable(null);
	}

	private void Disable (IDeactivatable caller) {
		if(disablingInProgress)
			return;

		if(caller == null) {
			foreach(IDeactivatable deactivatable in managedItems)
				deactivatable.ForceOff();
		}
		else {
			foreach(IDeactivatable deactivatable in managedItems) {
				if(deactivatable != caller)
					deactivatable.ForceOff();
			}
		}

		disablingInProgress = true;
	}

	public void ProcessEnableRequest (IDeactivatable caller) {
		if(!managedItems.Contains(caller))
			return;

		Enable();
		locked = false;
	}

	public void ProcessExclusiveEnableRequest () {
		if(locked)
			return;
		
		Enable();	
	}

	private void Enable () {
		if(!disablingInProgress)
			return;

		foreach(IDeactivatable deactivatable in managedItems) {
			deactivatable.ForceOn();
		}

		disablingInProgress = false;
	}

	/// <summary>
	/// This creates the list, so it must run before any Process call.
	/// </summary>
	public void SignUp (IDeactivatable deactivatable) {
		if(managedItems == null)
			managedItems = new List<IDeactivatable>();

		if(managedItems.Contains(deactivatable))
			return;

		// An item that joins while items are off starts off too.
		if(disablingInProgress)
			deactivatable.ForceOff();

		managedItems.Add(deactivatable);
	}
}
