using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Minimum number of pooled objects. When the pool is initialised, we create this many objects.
    /// </summary>
    public int initialSize = 10;
    
    /// <summary>
    /// Maximum number of pooled objects. When this number is reached, we recycle an existing pooled object.
    /// </summary>
    public int poolSizeLimit = 100;

    /// <summary>
    /// Gameobject to pool.
    /// </summary>
    public GameObject poolObject;

    /// <summary>
    /// Transform to attach all created objects to in the hierarchy editor.
    /// </summary>
    public Transform attachTo;


    private List<GameObject> poolList;


    /// <summary>
    /// Sets up the object pool.
    /// </summary>
    private void Start()
    {
		// Low-memory devices cap the pool at 10, but all initialSize objects are still created
		// below.
		if ( PreGameController.isLowMemoryDevice ) {
			poolSizeLimit = 10;
		}
        // poolList only exists after Start; getObject relies on it.
        poolList = new List<GameObject>( initialSize );

        for ( int i = 0; i < initialSize; i++ )
        {
            CreateNewObject( i + 1 );
        }
    }


    /// <summary>
    /// Returns an object from the pool. If the pool is at it's capacity, an object is recycled.
    /// </summary>
    public GameObject getObject()
    {
        // Find a non-active object and return it.
        for ( int i = 0; i < poolList.Count; i++ )
        {
            // The returned object stays inactive until the caller activates it; until then,
            // repeated calls return the same object.
            if ( poolList[ i ].activeInHierarchy == false )
            {
                return poolList[ i ];
            }
        }

        // At the limit a random object is handed out, even if it is active and in use.
        if ( poolList.Count >= poolSizeLimit )
        {
            // We have reached the maximum pool size. Recycle a random object.
            return poolList[ UnityEngine.Random.Range( 0, poolList.Count ) ];
        }

        // We are below the maximum pool size. Create a new object.
        return this.CreateNewObject( poolList.Count + 1 );
    }


    /// <summary>
    /// Creates a new object and adds it to the pool of reusable objects.
    /// </summary>
    private GameObject CreateNewObject( int number )
    {
        GameObject go = Instantiate<GameObject>( this.poolObject );
        go.name = go.name + "_" + number.ToString();

        if ( attachTo )
        {
            go.transform.parent = this.attachTo;
            go.transform.localPosition = Vector3.zero;
        }

        // Created inactive so it counts as free. Names are numbered from 1, as the clone name plus
        // "_1".
        go.SetActive( false );
        this.poolList.Add( go );
        return go;
    }
}
