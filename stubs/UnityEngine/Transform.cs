// Stand-in for Unity's Transform: the parent/child hierarchy with local and world position and
// scale. Rotation is kept but does not turn positions: nothing is drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Transform : Component, IEnumerable {
	internal readonly List<Transform> children = new List<Transform>();
	Transform m_Parent;
	[SerializeField] Vector3 m_LocalPosition;
	[SerializeField] Vector3 m_LocalScale = Vector3.one;
	[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;

	public Transform parent {
		get { return m_Parent; }
		set { SetParent(value, true); }
	}

	public void SetParent(Transform newParent, bool worldPositionStays) {
		Vector3 world = position;
		if ((object)m_Parent != null) { m_Parent.children.RemoveAll(t => ReferenceEquals(t, this)); }
		m_Parent = newParent;
		if ((object)newParent != null) { newParent.children.Add(this); }
		if (worldPositionStays) { position = world; }
		Engine.Refresh(gameObject);
	}

	public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
	public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
	public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

	public Vector3 lossyScale {
		get { return (object)m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
	}
	public Vector3 position {
		get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
		set {
			if ((object)m_Parent == null) { m_LocalPosition = value; return; }
			Vector3 s = m_Parent.lossyScale, d = value - m_Parent.position;
			m_LocalPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
		}
	}
	/// <summary>
	/// World rotation equals local rotation here, whatever the parents, unlike Unity, which
	/// composes the parents' rotations.
	/// </summary>
	public Quaternion rotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

	public int childCount { get { return children.Count; } }
	public Transform GetChild(int index) { return children[index]; }

	public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
}

}
