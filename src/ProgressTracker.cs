/*
 * Tracks the total energy ever gained, capped at EnergyManager.MaxEnergy, and persists it. As an
 * energy observer it compares each new level with the last one, adds only increases, and raises
 * EnergyChangedEvent on every notification. The total is saved by the auto-save callback and when
 * the app pauses or quits.
 */
using UnityEngine;

public class ProgressTracker : Singleton<ProgressTracker>, IEnergyListener
{
	public delegate void EnergyChangedEventHandler();
	public event EnergyChangedEventHandler EnergyChangedEvent;
	
	private float totalEnergyCollected;
	public float TotalEnergyCollected
	{
		get
		{
			return totalEnergyCollected;
		}
		private set
		{
			if (value > EnergyManager.MaxEnergy)
			{
				totalEnergyCollected = EnergyManager.MaxEnergy;
			}
			else
			{
				totalEnergyCollected = value;
			}
		}
	}
	
	float lastEnergyLevel;
	bool isInited;
	
	void Awake()
	{
		Initialize();
		
	}
	
	void Initialize ()
	{
		if (isInited)
			return;
		
		// Notify ignores calls until isInited is set, which happens only after Subscribe here.
		PlayerData.Instance.RegisterForAutoSaving(this.SaveProgressCallback);
		TotalEnergyCollected = PlayerData.Instance.LoadEnergyCollected();
		lastEnergyLevel = float.Parse(PlayerData.Instance.LoadEnergyLevel());
		Subscribe();
		
		isInited = true;
	}
	
	public void Subscribe()
	{
		EnergyManager.Instance.AcceptEnergyObserver(this);
	}
	
	public void Notify(float el)
	{
		if (!isInited)
			return;
		
		// Drops only move the baseline: 10 then 15 adds 5, then 12 adds nothing, then 20 adds 8.
		if (lastEnergyLevel < el)
		{
			TotalEnergyCollected += el - lastEnergyLevel;
		}
		lastEnergyLevel = el;
		FireEnergyChangedEvent();
	}
	
	public void Waken()
	{
		
	}
	
	private void FireEnergyChangedEvent()
	{
		if (EnergyChangedEvent != null)
			EnergyChangedEvent();
	}
	
	void OnApplicationQuit()
	{
		PlayerData.Instance.SaveEnergyCollected(totalEnergyCollected, true);
	}
	
	void OnApplicationPause(bool pause)
	{
		if (pause && isInited)
		{
			PlayerData.Instance.SaveEnergyCollected(totalEnergyCollected, true);
		}
	}
	
	void SaveProgressCallback ()
	{
		PlayerData.Instance.SaveEnergyCollected(totalEnergyCollected, false);
	}
}
