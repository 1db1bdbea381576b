// Stand-in for Uni2D's sprite: keeps the vertex colour the game fades.
using UnityEngine;

public class Uni2DSprite : MonoBehaviour {
	public Color32 VertexColor = new Color32(255, 255, 255, 255);
}
