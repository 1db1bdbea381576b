using UnityEngine;
using System.Collections.Generic;

public class ObjectPositioner : MonoBehaviour
{
    [System.Serializable]
    public struct PlatformDependentPosition
    {
        public bool enabled;
        public RuntimePlatform platform;
        public Vector3 position;
    }
    
    public PlatformDependentPosition[] platformDependentPositions;
    private Dictionary<RuntimePlatform, PlatformDependentPosition> platformDependentPositionsDict;

	
	/// <summary>
	/// Starts the initialization procedure.
	/// </summary>
	public void Initialize()
	{
		// The dictionary must be built before Reposition reads it.
		PrepareDictionary();
		Reposition();
	}
	
	
	/// <summary>
	/// Checks whether a position is configured for Android, and makes a call to repositioning if so.
	/// </summary>
    private void Reposition()
    {
        // Only the Android entry is consulted, whatever platform is running.
        if ( platformDependentPositionsDict.ContainsKey( RuntimePlatform.Android ) )
        {
            PerformRepositioning( RuntimePlatform.Android );
        }
    }
	
	
	/// <summary>
	/// Moves the owner to a new position, and adjusts whether the owner is enabled or disabled.
	/// </summary>
    private void PerformRepositioning( RuntimePlatform rp )
    {
        PlatformDependentPosition pdp = platformDependentPositionsDict[ rp ];
        transform.localPosition = pdp.position;
        // An entry with enabled false deactivates this object itself, after moving it.
        NGUITools.SetActive( gameObject, pdp.enabled );
    }
	
	
	/// <summary>
	/// Builds the platform-position library from those configured in the editor.
	/// </summary>
    private void PrepareDictionary()
    {
        platformDependentPositionsDict = new Dictionary<RuntimePlatform, PlatformDependentPosition>();
        
        foreach ( PlatformDependentPosition pdp in platformDependentPositions )
        {
            // With duplicate platforms the later array entry wins; entries with enabled false are
            // still stored.
            platformDependentPositionsDict[ pdp.platform ] = pdp;
        }
    }
}
