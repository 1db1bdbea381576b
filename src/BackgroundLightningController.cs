/*
 * Spawns pooled lightning objects at random spots inside a box while the reported click rate stays
 * above a threshold and super mode is off. A click-rate update starts a single coroutine. That
 * coroutine keeps rolling against a normal cumulative distribution of the click rate to decide
 * whether to strike, and ends itself when the rate drops or the mode switches.
 */
using UnityEngine;
using System.Collections;

public class BackgroundLightningController : MonoBehaviour, IBackgroundElement, IStateful{
	public ObjectPool poolOfLightning;
	public BackgroundLookController lookController;
	public SuperModeToggle smt;

	/// <summary>
	/// Stops a second coroutine from starting; it is cleared only when the running one finishes.
	/// </summary>
	private bool lightningIsActive = default(bool);
	private bool specialMode = default(bool);
	private float clickRate;

	public Vector3 lightningAreaBottomPoint = Vector3.zero;
	public Vector3 lightningAreaTopPoint = Vector3.zero;
	public float lowerLightningLimitClickRate = 3f;
	public float lightningFrequency = 0.5f;
	public float normDistSigma = 1f;
	public float normDistMu = 5f;

	void Start() {
		smt.GameModeChanged += OnGameModeSwitch;
		specialMode = smt.IsSuperModeActive;
		lookController.SubscribeForUpdates(this);
	}

	public void AffectByClickRate(float clickRate){
		this.clickRate = clickRate;
		if (clickRate > lowerLightningLimitClickRate && !lightningIsActive && !specialMode) {
			StartCoroutine(AttemptLightning());
			lightningIsActive = true;
		}
	}

	/// <summary>
	/// Example with mu 5, sigma 1 and click rate 5: the strike chance is 0.5, strikes repeat every
	/// 0.5 s while rolls succeed, and a failed roll waits (1 - 0.5) / 0.5 = 1 s before the next
	/// round.
	/// </summary>
	private IEnumerator AttemptLightning(){
		while(clickRate > lowerLightningLimitClickRate && !specialMode) {
			float rf = NormDistCDF(clickRate, normDistSigma, normDistMu);
			while (rf >= Random.Range(0f, 1f)){
				FireLightning();
				rf = NormDistCDF(clickRate, normDistSigma, normDistMu);
				yield return new WaitForSeconds(LightningFrequency(true, rf));
			}
			yield return new WaitForSeconds(LightningFrequency(false, rf));
		}
		lightningIsActive = false;
	}

	private float LightningFrequency(bool repeated, float rateFactor){
		if (repeated) return (1f - rateFactor);
		return (1f - rateFactor) / lightningFrequency;
	}

	/// <summary>
	/// If the pool returns null, this strike is skipped. The position is local, with one random
	/// value per axis between the bottom and top points.
	/// </summary>
	private void FireLightning(){
		GameObject lightning = poolOfLightning.getObject ();
		if (lightning == null)
			return;

		lightning.transform.localPosition = new Vector3 (Random.Range (lightningAreaBottomPoint.x, lightningAreaTopPoint.x),
		                                               Random.Range (lightningAreaBottomPoint.y, lightningAreaTopPoint.y),
		                                               Random.Range (lightningAreaBottomPoint.z, lightningAreaTopPoint.z));

		lightning.SetActive (true);
	}

	private void OnGameModeSwitch(bool isSpecial){
		specialMode = isSpecial;
	}

	private static float NormDistCDF(float x, float sigma, float mu){
		float z = (x - mu) / (sigma * Mathf.Sqrt(2f));
		float erf = Erf(z);

		return 0.5f * (1f + erf);
	}

	//Approximated by Abramowitz and Stegun
	private static float Erf(float x){
		float a1 =  0.254829592f; 
		float a2 = -0.284496736f; 
		float a3 =  1.421413741f; 
		float a4 = -1.453152027f; 
		float a5 =  1.061405429f;
		float p  =  0.3275911f;
		int sign = 1;
		
		// Erf is odd, so the series is evaluated on the absolute value and the sign is put back at
		// the end.
		if (x < 0)
			sign = -1;

		x = Mathf.Abs(x);
		
		float t = 1f/(1f + p*x);
		float y = 1f - (((((a5*t + a4)*t) + a3)*t + a2)*t + a1)*t*Mathf.Exp(-x*x);
		
		return sign*y;
	}

	#region IListener implementation
	public bool IsActive(){
		return true;
	}
	#endregion
}
