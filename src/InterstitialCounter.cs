using System;
using UnityEngine;

/// <summary>
/// Every sixth call runs the show action and starts the count again from zero.
/// </summary>
public class InterstitialCounter : Singleton<InterstitialCounter>
{
	private static int isCallCount = 6;
	private int iscount = 0;
	
	public InterstitialCounter ()
	{
	}

	public bool AttemptToShowInterstitial(Action ShowAction)
	{
		iscount++;
		if(iscount >= isCallCount)
		{
			iscount = 0;
			ShowAction();
			return true;
		}
		return false;
	}

	public int CurCount {
		get {
			return iscount;
		}
		set {
		}
	}

	/// <summary>
	/// Steps back one call; from zero it wraps to 5, so the next show comes after a single further
	/// call.
	/// </summary>
	public void SubtractCount()
	{
		if(iscount <= 0)
			iscount = isCallCount;
		iscount = (iscount-1)%isCallCount;
	}
}
