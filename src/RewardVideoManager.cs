/*
 * Keeps at most one unsubscribe callback: registering a new one runs the previous one first, while
 * clearing drops it without running it.
 */
using UnityEngine;

public class RewardVideoManager : Singleton<RewardVideoManager>
{
	public delegate void UnsubscribeAction();
	private UnsubscribeAction currentUSAction;
	
	public void NextSubscriber(UnsubscribeAction ua)
	{
		if (currentUSAction != null)
			currentUSAction();
		
		currentUSAction = ua;
	}
	
	public void ClearCurrentSubscriber()
	{
		currentUSAction = null;
	}
}
