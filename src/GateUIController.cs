using UnityEngine;

/// <summary>
/// Scales this object to scaleFactor once at start; later changes to the field do not apply.
/// </summary>
public class GateUIController : MonoBehaviour {
    public Vector3 scaleFactor;

	// Use this for initialization
	void Start () {
        transform.localScale = scaleFactor;
	}
}
