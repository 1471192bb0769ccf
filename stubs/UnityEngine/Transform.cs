// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// Transform, the position/rotation/scale hierarchy of GameObjects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 lPosition = Vector3.zero;
		Quaternion lRotation = Quaternion.identity;
		Vector3 lScale = Vector3.one;

		internal Transform()
		{
		}

		// ---- local ----

		public Vector3 localPosition
		{
			get { return lPosition; }
			set { lPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return lRotation; }
			set { lRotation = Quaternion.Normalize(value); }
		}

		public Vector3 localScale
		{
			get { return lScale; }
			set { lScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return lRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		// ---- world ----

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(lPosition, lRotation, lScale);
				return parentTransform != null ? parentTransform.localToWorldMatrix * local : local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				if (lScale.x == 0f || lScale.y == 0f || lScale.z == 0f) return localToWorldMatrix.inverse;
				// the local transform undone: scale^-1 * rotation^-1 * translation^-1
				Matrix4x4 local = Matrix4x4.Scale(new Vector3(1f / lScale.x, 1f / lScale.y, 1f / lScale.z)) * Matrix4x4.Rotate(Quaternion.Inverse(lRotation)) * Matrix4x4.Translate(-lPosition);
				return parentTransform != null ? local * parentTransform.worldToLocalMatrix : local;
			}
		}

		public Vector3 position
		{
			get { return parentTransform != null ? parentTransform.localToWorldMatrix.MultiplyPoint3x4(lPosition) : lPosition; }
			set { localPosition = parentTransform != null ? parentTransform.worldToLocalMatrix.MultiplyPoint3x4(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parentTransform != null ? parentTransform.rotation * lRotation : lRotation; }
			set { localRotation = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Multiplies the local scales up the parent chain and leaves parent rotations out; Unity
		/// derives the value from the world matrix, so under a rotated parent with non-uniform
		/// scale the two give different results.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null) return lScale;
				Vector3 p = parentTransform.lossyScale;
				return new Vector3(p.x * lScale.x, p.y * lScale.y, p.z * lScale.z);
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		// ---- conversions ----

		public Vector3 TransformPoint(Vector3 _position) { return localToWorldMatrix.MultiplyPoint3x4(_position); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 _position) { return worldToLocalMatrix.MultiplyPoint3x4(_position); }
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

		// ---- movement ----

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if (relativeTo != null) position += relativeTo.TransformDirection(translation);
			else position += translation;
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = lRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) rotation = rotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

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
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1E-12f) return;
			rotation = Quaternion.LookRotation(dir, worldUp);
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTransform) return;
			for (Transform t = p; t != null; t = t.parentTransform)
				if (t == this) { Debug.LogError("Cannot set the parent of '" + name + "' to one of its children."); return; }
			Vector3 wPos = position;
			Quaternion wRot = rotation;
			Vector3 wScale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wPos;
				rotation = wRot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(ps.x != 0f ? wScale.x / ps.x : 0f, ps.y != 0f ? wScale.y / ps.y : 0f, ps.z != 0f ? wScale.z / ps.z : 0f);
			}
			if (gameObject != null) gameObject.RefreshBehaviours();
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// A child by name, or by a path "a/b" below this transform.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public bool IsChildOf(Transform p)
		{
			for (Transform t = this; t != null; t = t.parentTransform)
				if (t == p) return true;
			return false;
		}
	}
}
