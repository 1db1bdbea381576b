/*
 * Serializable image entry: name, level, atlas and position offset.
 */
using UnityEngine;

[System.Serializable]
public struct LPImageEntry {
	public string imageName;
	public short level;
	public UIAtlas atlas;
	public Vector3 offset;
}
