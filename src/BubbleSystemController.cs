/*
 * Scales a particle system's emission, particle cap, speed and lifetime with the click rate, and
 * restores the values captured in Awake once the rate drops to 1 or below. The base values are
 * read before any change, so reverting returns the system to its starting setup.
 */
using UnityEngine;

public class BubbleSystemController : MonoBehaviour, IBackgroundElement, IStateful {

	public ParticleSystem pSystem;
	private BackgroundLookController lookController;
	
	private float emissionRate;
	private int maxParticles;
	private float startLifeTime;
	private float startSpeed;
	
	public float particleIncreaseFactor = 20;
	
	private bool atBaseSettings;
	
	void Awake () {
		atBaseSettings = true;
		SetBaseValues();
	}
	
	void Start(){
		
		if(lookController == null)
		{
			lookController = ScriptPool.GetInstance().mainBGController;	
		}
		
		lookController.SubscribeForUpdates(this);
	}
	
	void SetBaseValues()
	{
		emissionRate = pSystem.emissionRate;
		maxParticles = pSystem.maxParticles;
		startLifeTime = pSystem.startLifetime;
		startSpeed = pSystem.startSpeed;
	}
	
	public void AffectByClickRate (float clickRate) {
		// Rates of 1 or less count as idle; the flag skips resetting values that are already at
		// base.
		if(clickRate <= 1)
		{
			if(!atBaseSettings)
			{
				RevertToBase();
			}
		}
		else
		{
			ApplyClickRateEffect(clickRate);	
		}
	}
	
	void ApplyClickRateEffect(float clickRate)
	{
		atBaseSettings = false;
		// With clickRate 2 and factor 20, emission becomes 80 times base, the cap 20 times base,
		// speed doubles and lifetime halves.
		pSystem.emissionRate = emissionRate * (clickRate * particleIncreaseFactor * 2);
		pSystem.maxParticles = Mathf.RoundToInt(maxParticles * clickRate * particleIncreaseFactor/2);
		pSystem.startSpeed = startSpeed * clickRate;
		pSystem.startLifetime = startLifeTime / clickRate;
	}
	
	void RevertToBase()
	{
		atBaseSettings = true;
		pSystem.emissionRate = emissionRate;
		pSystem.maxParticles = maxParticles;
		pSystem.startSpeed = startSpeed;
		pSystem.startLifetime = startLifeTime;
	}
	
	public bool IsActive (){
		if(pSystem == null){ return false; }
		return true;
	}
}
