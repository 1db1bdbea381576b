/*
 * Before closing, a MenuBarDoubleEnergy target is told to slide back when it deactivates; then the
 * base close runs.
 */
using UnityEngine;

public class CloseWindowButtonTC : CloseWindowButton {
	public override void Close () {
		if(target.GetType() == typeof(MenuBarDoubleEnergy)) {
			((MenuBarDoubleEnergy)target).SlideBackOnDeactivation = true;
		}
		
		base.Close ();
	}
}
