/*
 * Flies a drone along a path with iTween, shows the X-ray board on arrival and lights one goggle
 * object per available X-ray. Start subscribes to the lottery's X-ray count event before FlyIn.
 * FlyOut hides the board and flies the reverse path, and when that move completes the drone
 * unsubscribes and asks the lottery controller to destroy it.
 */
using UnityEngine;

public class XRayDroneController : MonoBehaviour {

	public LotteryController lotController;
	public GameObject[] goggleGameObjects;
	public Vector3[] path;
	public Vector3[] reversePath;
	public Animator floatAnimator;

    static string animBoolName = "Stationary";

    // Use this for initialization
	void Start () {
		lotController.NoXRaysChanged += OnNumOfXRaysChanged;
        FlyIn();

    }

    void Update()
    {
    }

	public void FlyIn() {
        // Applies the current count at once so the goggles match it before any change event
        // arrives.
        OnNumOfXRaysChanged(this, new LotteryController.NoXRayChangedEventArgs(lotController.numOfXRays));
		// iTween calls FlyInDone by name on this object after the 5 second linear move.
		iTween.MoveTo (gameObject, iTween.Hash ("path", path, "time", 5f, "oncomplete", "FlyInDone", "easetype", iTween.EaseType.linear));
	}

	void FlyInDone() {
		lotController.ShowXRayBoard ();
        floatAnimator.SetBool(animBoolName, true);
    }

	public void FlyOut() {
        floatAnimator.SetBool(animBoolName, false);
        lotController.RemoveXRayBoard ();
		iTween.MoveTo (gameObject, iTween.Hash ("path", reversePath, "time", 5f, "oncomplete", "FlyOutDone", "easetype", iTween.EaseType.linear));
	}

	void FlyOutDone() {
		lotController.NoXRaysChanged -= OnNumOfXRaysChanged;
		lotController.DestroyDrone (this);
	}

    void OnNumOfXRaysChanged(object sender, LotteryController.NoXRayChangedEventArgs e) {
        SwitchGoggleState (e.NumberOfXRays);
    }

    void SwitchGoggleState(int num) {
        for (int i = 0; i < goggleGameObjects.Length; i++) {
            // Example: with 3 goggles and num 2, indices 0 and 1 are on and 2 is off; num 0 turns
            // all off.
            if (num > i) {
                goggleGameObjects[i].SetActive(true);
            } else {
                goggleGameObjects[i].SetActive(false);
            }
        }
    }

}
