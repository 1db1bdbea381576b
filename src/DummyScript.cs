/*
 * Keeps a static reference to one component, creating a bare GameObject with it on first access if
 * none was set. On Awake it registers itself and destroys the assigned cheatPanel object. Boo only
 * logs, and the PlayerData handler and quit hook are empty.
 */
using UnityEngine;

public class DummyScript : MonoBehaviour {

    public bool NEW_GAME = false;
    public GameObject cheatPanel;

    private void Boo()
    {
        Debug.Log("Boo");
    }

    private void PlayerData_OnValuesSet(System.Collections.Generic.Dictionary<string, string> obj)
    {
    }

    private static DummyScript instance;

    public UILabel connectionStatus;
    public GUIAssetLoader assetLoader;

    public static DummyScript Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject();
                instance = go.AddComponent<DummyScript>();
            }

            return instance;
        }
        set
        {
            instance = value;
        }
    }

	private void Awake () {
        instance = this;

        Destroy(cheatPanel);
    }
	
    private void OnApplicationQuit()
    {
    }
}
