// Stand-in for NGUI's tweeners: each runs from `from` to `to` over `duration` seconds of game time
// while enabled, in its direction; in style Once it then stops and runs its onFinished list, in
// PingPong it turns back. UIPlayTween plays the tweeners of its target that share its group.
using System.Collections.Generic;
using System.Linq;
using AnimationOrTween;
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public int tweenGroup;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	[SerializeField] Direction mDirection = Direction.Forward;
	float mFactor, mStarted = -1f;

	public Direction direction { get { return mDirection; } }

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward) {
		mDirection = forward ? Direction.Forward : Direction.Reverse;
		mStarted = Time.time + delay;
		enabled = true;
	}

	public void ResetToBeginning() {
		mStarted = Time.time + delay;
		mFactor = mDirection == Direction.Forward ? 0f : 1f;
		OnUpdate(mFactor);
	}

	void Update() {
		if (Time.time < mStarted) { return; }
		// Steps linearly by Time.deltaTime, which Time.timeScale scales; NGUI's UITweener shapes
		// the factor with its animationCurve and by default ignores the time scale.
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor = Mathf.Clamp01(mFactor + (mDirection == Direction.Forward ? step : -step));
		OnUpdate(mFactor);
		if (mDirection == Direction.Forward ? mFactor < 1f : mFactor > 0f) { return; }
		if (style == Style.PingPong) {
			mDirection = mDirection == Direction.Forward ? Direction.Reverse : Direction.Forward;
		} else {
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f) {
		UIWidget w = GetComponent<UIWidget>();
		// Only a UIWidget on this object is faded; NGUI's TweenAlpha also fades a UIPanel.
		if (w != null) { w.alpha = from + (to - from) * f; }
	}
}

public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;
	public Color value {
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : from; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) { w.color = value; } }
	}
	protected override void OnUpdate(float f) {
		value = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
	}
}

public class UIPlayTween : MonoBehaviour {
	public GameObject tweenTarget;
	public int tweenGroup;
	public bool includeChildren;

	public void Play(bool forward) {
		GameObject target = tweenTarget != null ? tweenTarget : gameObject;
		UITweener[] tweens = includeChildren ? target.GetComponentsInChildren<UITweener>(true) : target.GetComponents<UITweener>();
		foreach (UITweener tw in tweens.Where(t => t.tweenGroup == tweenGroup)) { tw.Play(forward); }
	}
}
