/*
 * Scales a spark particle effect with the hamster's run speed, hiding it at speed 1 or below.
 */
using UnityEngine;

public class WheelSparkController : MonoBehaviour {
	public ParticleSystem particles;
	HamsterRunAnimationTrigger runTrigger;

	static int maxParticles = 75;
	static float maxSpeedThreshold = 12f;

	void Start () {
		runTrigger = ScriptPool.GetInstance ().hamsterAnimationController;
		runTrigger.OnAnimationSpeedChanged += OnHamsterSpeedChanged;

		particles.gameObject.SetActive (false);
	}

	void OnHamsterSpeedChanged(float speed){
		if (speed <= 1f) {
			particles.gameObject.SetActive (false);
		} else {
			particles.gameObject.SetActive (true);
		}
		int numOfParticles = MapSpeedToParticleNumber (speed);

		particles.maxParticles = numOfParticles;
		particles.emissionRate = numOfParticles;
	}

	int MapSpeedToParticleNumber (float speed){
		// A linear map with no cap: speed 8 gives round(8 / 12 * 75) = 50, and speed 16 gives 100.
		return Mathf.RoundToInt((speed / maxSpeedThreshold) * maxParticles);
	}

	void OnDestroy(){
		runTrigger.OnAnimationSpeedChanged -= OnHamsterSpeedChanged;
	}
}
