/*
 * Sets a renderer's material render queue once at Start, either to a fixed value or to 3000 plus a
 * widget's depth.
 */
using UnityEngine;


public class RenderQueueChanger : MonoBehaviour
{
	public enum Setting
	{
		Direct,
		FromWidget,
	}
	
	public Setting setting;
	public Renderer renderer;
	public UIWidget widget;
	public int renderQueue = 4000;
	
	private void Start()
	{
		switch (setting)
		{
		default:
        case Setting.Direct:
        {
            renderer.material.renderQueue = renderQueue;
            break;
        }
		case Setting.FromWidget:
        {
            // A widget at depth 5 gives queue 3005.
            renderer.material.renderQueue = 3000 + widget.depth;
            break;
        }
        }
	}
}
