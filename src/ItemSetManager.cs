/*
 * Initializes each configured item set once when the scene starts.
 */
using UnityEngine;

public class ItemSetManager : MonoBehaviour
{
    public ItemSet[] sets;

	// Use this for initialization
	void Start ()
    {
        foreach (var set in sets)
        {
            set.Initialize();
        }
	}

}
