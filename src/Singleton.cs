using UnityEngine;

/// <summary>
/// Shared instance of T: the one already in the scene, or else one made on a new object. Subclasses
/// keep their own Awake and Start.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
				if (_instance == null)
				{
					_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Makes the given component the shared instance, for a component that starts itself later
	/// than its Awake.
	/// </summary>
	protected void BecomeNewInstance(T newInstance)
	{
		_instance = newInstance;
	}
}
