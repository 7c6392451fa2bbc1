// A plain stand-in for the Unity engine: Transform, the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		Vector3 LossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.LossyScale, m_LocalScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value, Vector3.up); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		// As in Unity: the rotation that turns the world's up onto the value.
		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set
			{
				Vector3 axis = Vector3.Cross(Vector3.up, value);
				if (axis.sqrMagnitude < 1e-12f)
					axis = Vector3.right;
				rotation = Quaternion.AngleAxis(Vector3.Angle(Vector3.up, value), axis);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? q : m_Parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_Parent != null)
				p = m_Parent.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(q.x / m_LocalScale.x, q.y / m_LocalScale.y, q.z / m_LocalScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		// Rotates about its own axes by Euler angles in degrees.
		public void Rotate(Vector3 eulerAngles) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f)
				rotation = Quaternion.LookRotation(d, worldUp);
		}

		// Setting the parent keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = LossyScale;
				if (m_Parent != null)
					m_Parent.m_Children.Remove(this);
				m_Parent = value;
				if (value != null)
					value.m_Children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.LossyScale;
				m_LocalScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public void DetachChildren()
		{
			foreach (Transform child in m_Children.ToArray())
				child.parent = null;
		}

		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }
		public Transform GetChild(int index) { return m_Children[index]; }

		// A child by name, or a descendant by a path "a/b/c".
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_Children)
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
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// Enumerates a copy of the child list taken when the enumerator is created, so children
		/// added or removed while iterating are not seen, unlike Unity's enumerator, which reads
		/// the live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
