// Stand-in for Unity's Transform: position, rotation and scale relative to a parent, the parent/children tree
// (setting parent keeps the world pose), lookups by name, and enumeration of the direct children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public partial class Transform : Component, IEnumerable
	{
		/// <summary>
		/// Multiplies the scales down the parent chain axis by axis and ignores every rotation on
		/// the way; Unity derives lossyScale from the world matrix, so under a rotated parent with
		/// uneven scale the two give different values.
		/// </summary>
		internal Vector3 localPositionRaw;
		internal Quaternion localRotationRaw = Quaternion.identity;
		internal Vector3 localScaleRaw = Vector3.one;
		internal Transform parentRaw;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return localPositionRaw; } set { localPositionRaw = value; } }
		public Vector3 localScale { get { return localScaleRaw; } set { localScaleRaw = value; } }

		public Vector3 localEulerAngles
		{
			get { return localRotationRaw.eulerAngles; }
			set { localRotationRaw = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentRaw == null ? localPositionRaw : parentRaw.TransformPoint(localPositionRaw); }
			set { localPositionRaw = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRaw == null ? localRotationRaw : parentRaw.rotation * localRotationRaw; }
			set { localRotationRaw = parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentRaw == null ? localScaleRaw : Vector3.Scale(parentRaw.lossyScale, localScaleRaw); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return parentRaw; }
			set
			{
				if (ReferenceEquals(value, parentRaw)) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				localPositionRaw = value == null ? p : value.InverseTransformPoint(p);
				localRotationRaw = value == null ? r : Quaternion.Inverse(value.rotation) * r;
				localScaleRaw = value == null ? s : Divide(s, value.lossyScale);
				GameObject.ChangeActivation(gameObject, () => Link(value));
			}
		}

		// Moves this under parent (null: a root) without touching the local pose or sending messages.
		internal void Link(Transform parent)
		{
			if (parentRaw != null) parentRaw.children.Remove(this);
			parentRaw = parent;
			if (parent != null) parent.children.Add(this);
		}

		public Transform root { get { return parentRaw == null ? this : parentRaw.root; } }

		public int childCount { get { return children.Count; } }

		// A direct child by name, or a path of names like "a/b" (inactive children included).
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.gameObject.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		/// <summary>
		/// Enumerates a copy of the child list taken when the loop starts, so children added or
		/// removed during the loop are not seen; Unity's enumerator reads childCount and the
		/// children live on each step.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = localPositionRaw + localRotationRaw * Vector3.Scale(localScaleRaw, position);
			return parentRaw == null ? p : parentRaw.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = parentRaw == null ? position : parentRaw.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(localRotationRaw) * (p - localPositionRaw), localScaleRaw);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotationRaw = localRotationRaw * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
		}
	}
}
