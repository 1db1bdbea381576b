using UnityEngine;

/// <summary>
/// RenderQueueChanger under the name the task window adds at runtime: it draws the renderer of its
/// object from the target widget's depth.
/// </summary>
public class RenderQueueModifier : RenderQueueChanger
{
	public enum RenderType
	{
		BACK,
	}

	public RenderType m_type;

	public UIWidget m_target
	{
		get { return widget; }
		set { widget = value; }
	}

	void Awake()
	{
		setting = Setting.FromWidget;
		renderer = GetComponentInChildren<Renderer>();
	}
}
