/*
 * Captures a transform's local position, rotation and scale at construction so they can be read
 * later.
 */
using UnityEngine;
public class TransformState {
    public readonly Vector3 localPosition;
    public readonly Quaternion localRotation;
    public readonly Vector3 localScale;

    public TransformState(Transform t) {
        localPosition = t.localPosition;
        localRotation = t.localRotation;
        localScale = t.localScale;
    }
}
