using UnityEngine;
using System;

/// <summary>
/// Runs coroutines for objects that are no MonoBehaviour, and raises OnUpdate once a frame for
/// those that need to poll.
/// </summary>
public class CoroutineServices : Singleton<CoroutineServices>
{
	public event Action OnUpdate;

	void Update()
	{
		if (OnUpdate != null)
		{
			OnUpdate();
		}
	}
}
