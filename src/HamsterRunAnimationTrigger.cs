/*
 * Drives the hamster and wheel animators from a speed built up by clicks. Each click adds
 * speedUpPerClick and schedules a Slowdown that later takes the same amount away. The currentSpeed
 * setter pushes every change to the animators, the speed lines, the face picker and
 * OnAnimationSpeedChanged listeners. Changing game mode resets the speed to zero, and clicks are
 * ignored while super mode is on.
 */
using UnityEngine;

public class HamsterRunAnimationTrigger : MonoBehaviour
{
	public Animator hamsterAnimator;
	private Animator wheelAnimator;

	public SuperModeToggle modeSwitcher;

	public float speedUpPerClick = 0.05f;
	public float slowDownPeriodLimit = 15f;
	public float slowDownLowerLimit = 3f;
	public float wheelSpeedFactor = 1.0f;

	public float hamsterMaxSpeed = 1f;

	public FacePicker facePicker;

	public GameObject speedLines;
	public float speedLinesShowTreshold = 3f;

	public BackgroundObjectSwitcher wheelBos;

	#region public properties

	public Animator WheelAnimator { 
		get { return wheelAnimator;} 
		set { 
			wheelAnimator = value;
			if(wheelAnimator != null)
				wheelAnimator.speed = 0f;
		} 
	}

	#endregion

	private float slowDownPeriodInner;
	private float slowDownPeriod
	{
		get { return slowDownPeriodInner; }
		set { 
			// Keeps the delay between slowDownLowerLimit and slowDownPeriodLimit, which is 3 to 15
			// seconds by default.
			if(value > slowDownPeriodLimit)
				slowDownPeriodInner = slowDownPeriodLimit;
			else
				if(value<slowDownLowerLimit)
				slowDownPeriodInner = slowDownLowerLimit;
			else	
				slowDownPeriodInner = value;
		}
	}

	private float currentSpeed
	{
		get { return currentSpeedInner; }
		set { 
			// Comparing with the stored value before it is replaced tells SetAnimatorSpeeds
			// whether the speed is rising.
			SetAnimatorSpeeds(value, value > currentSpeedInner);
		    ControlSpeedlines(value);
			
			if(facePicker!=null)facePicker.ChooseFace(value);
			
			// Tiny leftovers from repeated adds and subtracts are stored as exactly 0.
			if(Mathf.Abs(value) > limitOfInsignificance)
				currentSpeedInner = value;	
			else
				currentSpeedInner = 0;
		}
	}
	private float currentSpeedInner = 0;
	private static float limitOfInsignificance = 0.000001f;

	ClickListener hamsterClickListener;



	public event System.Action<float> OnAnimationSpeedChanged;

	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		InitWBos();

		hamsterClickListener = ScriptPool.GetHamsterCL();
		
		hamsterClickListener.OnHamsterClickEvent += new ClickListener.OnHamsterClickHandler (OnHamsterClicked);
		
		modeSwitcher.GameModeChanged += new SuperModeToggle.OnGameModeChangedHandler (OnGameModeChanged);
		
		currentSpeed = 0;
	}

	private void InitWBos()
	{
		wheelBos.ModeSwitched += new BackgroundObjectSwitcher.ModeSwitchHandler(OnWheelChanged);
	}

	public void InitAnimator(Animator a)
	{
	}



	private bool recentlyClicked = false;
	private float recentClickTime = .5f;
	private void OnHamsterClicked()
	{
		if(modeSwitcher.IsSuperModeActive)
			return;

		currentSpeed += speedUpPerClick;

		// Example: one click from rest gives a speed of 0.05, so a 0.5-second delay, raised to 3.
		// Twenty stacked clicks give a speed of 1.0 and a 10-second delay.
		slowDownPeriod = SlowdownPeriodFromSpeed ();

		// Earlier pending Slowdowns are not cancelled, so each click's increment is removed on its
		// own.
		Invoke ("Slowdown", slowDownPeriod);

		recentlyClicked = true;
		if(IsInvoking("MarkAsNoRecentClicks"))
			CancelInvoke("MarkAsNoRecentClicks");
		// Restarting the timer keeps recentlyClicked true until 0.5 seconds after the last click.
		Invoke("MarkAsNoRecentClicks", recentClickTime);
	}

	private void Slowdown()
	{
		currentSpeed -= speedUpPerClick;
	}
	
	private void SetAnimatorSpeeds(float speed, bool speedingUp)
	{
		if (wheelAnimator != null && hamsterAnimator.isActiveAndEnabled && wheelAnimator.isActiveAndEnabled)
		{ 
			if(speed < 0)
				speed = 0;

			if(wheelAnimator!=null)wheelAnimator.speed = speed * wheelSpeedFactor;

			if (speedingUp)
			{
				if(speed <= 0)
					hamsterAnimator.speed = 0;
				else if(speed > hamsterMaxSpeed)
					hamsterAnimator.speed = hamsterMaxSpeed;
				else if(speed < 0.5f)
				{
					// Example: the first click from rest, at speed 0.05, still starts the hamster
					// and the wheel at 0.5, with the wheel scaled by wheelSpeedFactor.
					hamsterAnimator.speed = 0.5f;
					if(wheelAnimator!=null)wheelAnimator.speed = 0.5f * wheelSpeedFactor;
				}
				else
					hamsterAnimator.speed = speed;
			}
			else
			{
				if(speed > hamsterMaxSpeed)
					hamsterAnimator.speed = hamsterMaxSpeed;
				else
					hamsterAnimator.speed = speed;
			}

			// Shortly after a click, Speed_factor follows the raw speed. Later it snaps to 1, or
			// to 0 with half animator speed once the speed is 0.1 or below.
			if(recentlyClicked)
			{
				hamsterAnimator.SetFloat("Speed_factor", speed);
			}
			else
			{
				if(speed > 0.1f)
					hamsterAnimator.SetFloat("Speed_factor", 1f);
				else
				{
					hamsterAnimator .speed = 0.5f;
					hamsterAnimator.SetFloat("Speed_factor", 0f);
				}
			}
		}

		// Raised on every change, even when the animators were skipped.
		if (OnAnimationSpeedChanged != null)
			OnAnimationSpeedChanged(speed);
	}

	private void MarkAsNoRecentClicks()
	{
		recentlyClicked = false;
	}

	float SlowdownPeriodFromSpeed()
	{
		return currentSpeed * 10;
	}

	void OnGameModeChanged(bool special)
	{
		if (special) 
		{
				// Only entering the special mode cancels pending Slowdown calls; in both cases the
				// speed is then reset to 0.
				if(IsInvoking("Slowdown"))
					CancelInvoke("Slowdown");
			}
		else 
		{

		}
		
			currentSpeed = 0;

	}

	void ControlSpeedlines(float speed)
	{
		if(speedLines == null)return;

		// With the default 0.05 per click, the default threshold of 3 needs more than 60 clicks
		// whose Slowdowns have not yet run.
		if(speed > speedLinesShowTreshold)
		{
			speedLines.SetActive(true);
		}
		else
		{
			speedLines.SetActive(false);
		}
	}

	void OnWheelChanged( GameObject gobj )
	{
	}
}
