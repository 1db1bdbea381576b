using UnityEngine;

/// <summary>
/// Drops the lottery box through the points of bumpAtTheEnd one after another, then hands it to
/// swayingParent so that it sways with the scene.
/// </summary>
public class TweenChain : MonoBehaviour
{
	public Transform swayingParent;
	public Vector3[] bumpAtTheEnd;
	public float stepDuration = 0.25f;

	int nextPoint;
	float stepStart;
	Vector3 stepFrom;
	bool finished;

	void Start()
	{
		stepFrom = transform.localPosition;
		stepStart = Time.time;
	}

	void Update()
	{
		if (finished)
		{
			return;
		}
		if (nextPoint >= bumpAtTheEnd.Length)
		{
			ToFinish(false);
			return;
		}
		float t = (Time.time - stepStart) / stepDuration;
		transform.localPosition = Vector3.Lerp(stepFrom, bumpAtTheEnd[nextPoint], t);
		if (t >= 1f)
		{
			stepFrom = bumpAtTheEnd[nextPoint];
			nextPoint++;
			stepStart = Time.time;
		}
	}

	/// <summary>
	/// Ends the drop; immediately puts the box at the last point first, skipping what is left.
	/// </summary>
	public void ToFinish(bool immediately)
	{
		finished = true;
		if (immediately && bumpAtTheEnd.Length > 0)
		{
			transform.localPosition = bumpAtTheEnd[bumpAtTheEnd.Length - 1];
		}
		if (swayingParent != null)
		{
			transform.parent = swayingParent;
		}
	}
}
