/*
 * Counts calls and runs the given show action once the count reaches six, then resets to zero;
 * SubtractCount steps the count back by one, wrapping around below zero.
 */
using System;
using UnityEngine;

public class InterstitialCounter : Singleton<InterstitialCounter>
{
	private static int callsPerInterstitial = 6;
	private int callCount = 0;
	
	public InterstitialCounter ()
	{
	}

	public bool AttemptToShowInterstitial(Action ShowAction)
	{
		callCount++;
		if(callCount >= callsPerInterstitial)
		{
			callCount = 0;
			ShowAction();
			return true;
		}
		return false;
	}

	public int CurCount {
		get {
			return callCount;
		}
		set {
		}
	}

	public void SubtractCount()
	{
		// From zero the count wraps to 6, and (6-1)%6 gives 5, so the next
		// AttemptToShowInterstitial call reaches six and shows the interstitial.
		if(callCount <= 0)
			callCount = callsPerInterstitial;
		callCount = (callCount-1)%callsPerInterstitial;
	}
}
