// Stand-in for NGUI's widgets: UIWidget, UILabel, UISprite, UITexture, UIPanel and UIAtlas keep the
// values the game sets (text, sprite name, colour, alpha, size, depth); nothing is drawn.
using UnityEngine;

public class UIAtlas : Object { }

public class UIWidget : MonoBehaviour {
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	[System.Serializable]
	public class AnchorPoint {
		public Transform target;
		public float relative;
		public int absolute;
	}

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;
	public AspectRatioSource keepAspectRatio;
	public AnchorPoint topAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();

	public float alpha { get { return color.a; } set { color.a = value; } }
	/// <summary>The nearest widget above this one, as NGUI's UIRect.parent.</summary>
	public UIWidget parent {
		get {
			for (Transform t = transform.parent; t != null; t = t.parent) {
				UIWidget w = t.GetComponent<UIWidget>();
				if (w != null) { return w; }
			}
			return null;
		}
	}
	public void MarkAsChanged() { }
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget {
	[SerializeField] string mText = "";
	public int fontSize = 16;
	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UITexture : UIWidget { }

public class UIPanel : MonoBehaviour {
	public float width = 100f;
	public float height = 100f;
	public Vector2 clipOffset;
	public void SetRect(float x, float y, float width, float height) {
		this.width = width;
		this.height = height;
	}
}
