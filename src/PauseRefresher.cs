using UnityEngine;

public class PauseRefresher : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}

    /// <summary>
    /// Toggles the game object when returning from a paused state.
    /// </summary>
    void OnApplicationPause( bool pause )
    {
        if ( ! pause )
        {
            // On resume, switching off and on reruns OnDisable and OnEnable on the object's
            // components.
            gameObject.SetActive( false );
            gameObject.SetActive( true );
        }
    }
}
