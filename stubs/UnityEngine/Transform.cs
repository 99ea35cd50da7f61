// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): the real hierarchy. Local
// position, rotation and scale are stored; world values are composed through the parents
// (position = parent.TransformPoint(localPosition)). Reparenting that changes whether an object is
// active in the hierarchy runs its OnEnable/OnDisable like SetActive does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		Transform m_parent;

		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == m_parent)
				return;
			for (Transform t = parent; t != null; t = t.m_parent)
				if (t == this)
				{
					Debug.LogError("SetParent: a transform cannot become a child of itself or of its own children");
					return;
				}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;

			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null)
				parent.m_children.Add(this);

			if (worldPositionStays)
			{
				Quaternion parentRot = parent == null ? Quaternion.identity : parent.rotation;
				Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
				localRotation = Quaternion.Inverse(parentRot) * worldRot;
				localScale = new Vector3(Div(worldScale.x, parentScale.x), Div(worldScale.y, parentScale.y), Div(worldScale.z, parentScale.z));
				localPosition = parent == null ? worldPos : parent.InverseTransformPoint(worldPos);
			}
			if (wasActive != gameObject.activeInHierarchy)
				EngineLoop.HierarchyActiveChanged(gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
			set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		/// <summary>
		/// Internal here, while Unity makes lossyScale public to game code.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }

		public int childCount { get { return m_children.Count; } }

		public Transform GetChild(int index) { return m_children[index]; }

		// The engine's old name for Find: a direct child by name, or a path of names split by '/'.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }
	}

	/// <summary>
	/// Adds nothing to Transform: Unity's anchors, pivot, sizeDelta and rect are absent, so a uGUI
	/// object here differs from a Transform only by its type.
	/// </summary>
	public class RectTransform : Transform
	{
	}
}
