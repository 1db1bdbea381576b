// Stand-in for NGUI's controls: UIButton (isEnabled, sprites, colours and its onClick list, run
// when UICamera's OnClick reaches it), UIGrid (Reposition lays the active children out in rows),
// UIScrollView, UIProgressBar and UIScrollBar (they keep value), EventDelegate and NGUITools.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate {
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCachedCallback;
	bool oneShot;

	public EventDelegate(Callback call) { mCachedCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public void Execute() {
		if (mCachedCallback != null) { mCachedCallback(); return; }
		if (mTarget == null) { return; }
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType) {
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null) { m.Invoke(mTarget, null); return; }
		}
	}

	/// <summary>A one-shot delegate leaves the list when it runs.</summary>
	public static void Execute(List<EventDelegate> list) {
		if (list == null) { return; }
		foreach (EventDelegate del in list.ToList()) {
			if (del.oneShot) { list.Remove(del); }
			del.Execute();
		}
	}

	public static void Add(List<EventDelegate> list, EventDelegate del, bool oneShot) {
		del.oneShot = oneShot;
		list.Add(del);
	}

	public static void Set(List<EventDelegate> list, Callback callback) { Set(list, new EventDelegate(callback)); }
	public static void Set(List<EventDelegate> list, EventDelegate del) {
		list.Clear();
		list.Add(del);
	}
}

public class UIButton : MonoBehaviour {
	[SerializeField] bool mIsEnabled = true;
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
	public string disabledSprite = "";
	public Color defaultColor = Color.white;
	public Color pressed = Color.white;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>A disabled button component, or one switched off here, ignores clicks, as in NGUI.</summary>
	public bool isEnabled { get { return enabled && mIsEnabled; } set { mIsEnabled = value; } }

	void OnClick() {
		if (isEnabled) { EventDelegate.Execute(onClick); }
	}
}

public class UIGrid : MonoBehaviour {
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	public void Reposition() {
		int i = 0;
		foreach (Transform child in transform) {
			if (!child.gameObject.activeSelf) { continue; }
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
			i++;
		}
	}
}

public class UIScrollView : MonoBehaviour {
	public Vector2 dragAmount;
	/// <summary>
	/// Only stores the amount and ignores updateScrollbars in this stub; NGUI's UIScrollView moves
	/// its panel's contents to that drag position.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars) { dragAmount = new Vector2(x, y); }
	public void UpdateScrollbars() { }
}

public class UIProgressBar : MonoBehaviour {
	[SerializeField] float mValue;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIScrollBar : UIProgressBar { }

public static class NGUITools {
	/// <summary>Clones the prefab under the parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		// In this stub the clone keeps the prefab's layer and local transform, unlike NGUI, which
		// also gives it the parent's layer.
		GameObject go = Object.Instantiate(prefab);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
