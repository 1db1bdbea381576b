/*
 * Loads sprites with Resources.Load from a folder under clothingTexturePath and caches them by
 * relative path in a per-instance dictionary. RemoveItem destroys a cached sprite, drops its entry
 * and asks Unity to unload unused assets. The static instance is created on first access if none
 * exists, and Awake then records whichever component wakes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClothingSpriteLoader : MonoBehaviour {

    private static ClothingSpriteLoader innerInstance = null;
    public static ClothingSpriteLoader instance
    {
        get
        {
            // AddComponent runs Awake immediately, which assigns innerInstance and creates the
            // cache before this getter returns.
            if (innerInstance == null)
            {
                GameObject go = new GameObject("ClothingSpriteLoader");
                innerInstance = go.AddComponent<ClothingSpriteLoader>();
            }
            return innerInstance;
        }
        private set
        {
            innerInstance = value;
        }
    }

    public string clothingTexturePath;

	// Use this for initialization
	void Awake () {
        instance = this;
        clothingSprites = new Dictionary<string, Sprite>();
	}

    private Dictionary<string, Sprite> clothingSprites;

    public Sprite GetItem(string path)
    {
        if (clothingSprites.ContainsKey(path) && clothingSprites[path] != null)
        {
            return clothingSprites[path];
        }

        Sprite sprite = Resources.Load<Sprite>(clothingTexturePath + "/" + path);
        // A cached null entry falls through the check above and is loaded and stored again.
        clothingSprites[path] = sprite;

        return sprite;
    }

    public void RemoveItem(string path)
    {
        if (clothingSprites.ContainsKey(path))
        {
            Destroy(clothingSprites[path]);
            clothingSprites.Remove(path);
        }

        Resources.UnloadUnusedAssets();
    }
}
