/*
 * Keeps a static handle to the last instance awakened and repoints a list of switchers at fresh
 * objects, pairing them by index.
 */
using UnityEngine;

public class BackgroundObjectSwitcherDispatcher : MonoBehaviour {
	[System.Serializable]
	public class SwitcherObjectPair{
		public BackgroundObjectSwitcher switcher;
		public GameObject obj;

		public GameObject SwitchedObject{
			get {
				return obj;
			}
			// The switcher is pointed at the new object and rebuilt; obj keeps what it then controls.
			set {
				UpdateSwitcher(value);
				obj = switcher.controlledObject;
			}
		}

		private void UpdateSwitcher(GameObject obj){
			switcher.controlledObject = obj;
			// Rebuilds from the switcher's current state, replacing the object just assigned when
			// it is not null.
			switcher.SwitchToCurrent();
		}
	}

	private static BackgroundObjectSwitcherDispatcher instance;
	public static BackgroundObjectSwitcherDispatcher Instance{
		get {
			return instance;
		} set {
			instance = value;
		}
	}

	public BackgroundObjectSwitcherDispatcher.SwitcherObjectPair[] objectPairs;

	void Awake(){
		Instance = this;
	}

	void Update(){

	}

	public void ReinitializeSwitchers(GameObject[] objects){
		// Stops at the shorter array, so extra pairs or objects are left alone.
		for (int i = 0; i < objectPairs.Length && i < objects.Length; i++) {
			objectPairs[i].SwitchedObject = objects[i];
		}
	}
}
