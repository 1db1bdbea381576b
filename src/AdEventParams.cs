/*
 * Defines the event arguments the ad-network controllers raise: AdEventParams carries which kind
 * of ad an event concerns, and RewardVidData carries a reward string. AdGlobal.AdLog prefixes each
 * message and writes it only while logging is enabled.
 */
using UnityEngine;
using System;

public class AdEventParams:EventArgs
{
	public AdEventParams(AdController.TypeOfAd adType){
		adEvent = adType;
	}
	public AdController.TypeOfAd adEvent
	{
		get;
		private set;
	}
}
public class RewardVidData:EventArgs
{
	public RewardVidData(string data){
		rewData=data;
	}
	public string rewData{
		get;
		private set;
	}
}
public static class AdGlobal{
	private static bool _loggingEnabled=true;
	public static bool loggingEnabled{
		get{
			return _loggingEnabled;
		}
	}
	public static void AdLog(string message){
		if (_loggingEnabled) {
			Debug.Log("AD_MSG : "+message);
		}
	}
}
