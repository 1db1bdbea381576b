/*
 * Swaps a scene object for one of several prefabs loaded from Resources by name, one per state,
 * and keeps the chosen state in player data. On first use it loads the saved state and, if that is
 * nonzero, rebuilds the object to match. Each switch also saves the state it replaces under a
 * separate key and passes the new object to listeners.
 */
using UnityEngine;

public class BackgroundObjectSwitcher : MonoBehaviour, IBackgroundElementSwitcher {

	public string instanceName;

	public string[] stateAppearanceResourceNames;
	public Vector3[] stateOffsets;
	public GameObject controlledObject;

	public bool instantiateAtZero;

	private ushort numOfStates;
	private ushort objstate;

	private bool isInited = false;
	private string previousIndicator = "_previous";

	public delegate void ModeSwitchHandler(GameObject contrObj);
	public event ModeSwitchHandler ModeSwitched;

	void Awake() {
		int tmp = stateAppearanceResourceNames.Length;
		// More names than a ushort can count are clamped rather than letting the cast wrap.
		if (tmp > ushort.MaxValue) tmp = ushort.MaxValue;
		numOfStates = (ushort)tmp;
		InitState(true);
	}

	private void InitState(bool requireSwitch){
		if (isInited) return;

		ushort tmp = (ushort)Singleton<PlayerData>.Instance.LoadBackgroundSwitcherStatus (instanceName);
		// Set before switching so the Switch call below, which calls InitState again, returns at
		// once instead of looping.
		isInited = true;

		if (requireSwitch && tmp != 0) {
			Switch (tmp);
		} else {
			objstate = tmp;
		}
	}

	public void Switch(ushort state){
		InitState(true);

		Singleton<PlayerData>.Instance.SaveBackgroundSwitcherStatus (instanceName + previousIndicator, objstate, true);

		objstate = state;
		// States wrap: with three names, SwitchToNext from state 2 asks for 3 and lands on 0.
		if (objstate >= numOfStates) objstate = 0;
		if (controlledObject != null) {
			ObjectSwitch (objstate);
		}

		Singleton<PlayerData>.Instance.SaveBackgroundSwitcherStatus (instanceName, objstate, true);
	}

	public void SwitchToNext(){
		InitState(true);
		Switch((ushort)(objstate + 1));
	}

	public void SwitchToCurrent(){
		InitState(true);
		Switch(objstate);
	}

	private void ObjectSwitch(ushort nextState){
		Transform transform = controlledObject.transform.parent;
		GameObject oldObj = controlledObject;

		GameObject loadedObject = Resources.Load<GameObject>(stateAppearanceResourceNames[nextState]);
		// The offset comes from the new state, since Switch has already updated objstate before
		// calling this.
		controlledObject = Instantiate(loadedObject,
		                               instantiateAtZero ? Vector3.zero : oldObj.transform.position + PositionalOffset(),
		                               instantiateAtZero ? Quaternion.identity : oldObj.transform.rotation) as GameObject;
		Destroy(oldObj);

		controlledObject.transform.parent = transform;
		if (instantiateAtZero){
			controlledObject.transform.localPosition = Vector3.zero;
			controlledObject.transform.localRotation = Quaternion.identity;
		}

		Resources.UnloadUnusedAssets();
		FireModeSwitchEvent(controlledObject);
	}

	private void FireModeSwitchEvent(GameObject contrObj){
		if (ModeSwitched != null)
			ModeSwitched(contrObj);
	}

	private Vector3 PositionalOffset(){
		if (stateOffsets == null)
			return Vector3.zero;
		if (stateOffsets.Length <= objstate)
			return Vector3.zero;

		return stateOffsets[objstate];
	}
}
