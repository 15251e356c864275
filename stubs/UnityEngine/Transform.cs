// Stand-in for Unity's engine (UnityEngine): Transform, a real parent/child hierarchy with local and world placement.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == m_Parent) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null) p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (p != null && gameObject.activeInHierarchy)
				gameObject.SetActive(gameObject.activeSelf);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
		public void DetachChildren() { foreach (Transform t in m_Children.ToArray()) t.parent = null; }
		/// <summary>
		/// A root answers 0 in this stub, whereas Unity gives a root transform its place among the
		/// scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return m_Parent != null ? m_Parent.m_Children.IndexOf(this) : 0; }

		// A child by name, or a path of names "a/b/c" (inactive children included).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public Matrix4x4 localToWorldMatrix
		{
			get { Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale); return m_Parent != null ? m_Parent.localToWorldMatrix * m : m; }
		}

		/// <summary>
		/// This stub builds the world point from position, rotation and lossyScale. Unity uses the
		/// full matrix, which gives a different result when a rotated child sits under a
		/// non-uniformly scaled parent.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(Vector3 t) { position += rotation * t; }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : rotation * t; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}

	public enum Space { World = 0, Self = 1 }
}
