/*
 * Lists of resource paths with load and unload entry points; ModeSwitchController calls LoadAssets
 * on entering special mode and UnloadAssets on leaving it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceModeAssetLoader : MonoBehaviour {
	
	public string[] PrefabPaths;
	
	private List<GameObject> loadedPrefabs;
	public string[] AssetPaths;

    public string[] NormalModeResourcesAssetPaths;

	void Start () {
	}
	
	void Update () {
	    
	}
	
	public void LoadAssets () {

	}
	
	public void UnloadAssets () {

	}

    public void LoadNormalModeAssets() {
        foreach (string assetPath in NormalModeResourcesAssetPaths) {
        }
    }
}
