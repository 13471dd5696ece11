// Stand-in for UnityEngine.Transform: local position, rotation and scale under a parent; world values
// come from the parent chain. Enumerating a transform gives its children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position {
			get { return (object)parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return (object)parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		// Setting the parent keeps the world position, rotation and (axis-wise) scale.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 pos = position, scale = LossyScale();
				Quaternion rot = rotation;
				SetParentLocal(value);
				position = pos;
				rotation = rot;
				Vector3 ps = (object)parentT == null ? Vector3.one : parentT.LossyScale();
				if (ps.x != 0f && ps.y != 0f && ps.z != 0f) localScl = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
				EngineLoop.HierarchyChanged(gameObject);
			}
		}

		// Re-parents keeping the local values (Instantiate builds clones this way).
		internal void SetParentLocal(Transform p) {
			if ((object)parentT != null) parentT.children.Remove(this);
			parentT = p;
			if ((object)p != null) p.children.Add(this);
		}

		Vector3 LossyScale() {
			return (object)parentT == null ? localScl : Vector3.Scale(parentT.LossyScale(), localScl);
		}

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// Enumerates a copy of the children taken when enumeration starts, so children can be
		/// re-parented or destroyed inside a foreach without skipping any; Unity's own enumerator
		/// reads children by index as it goes, so there such changes shift the order and can skip a
		/// child.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 w = localPos + localRot * Vector3.Scale(localScl, p);
			return (object)parentT == null ? w : parentT.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			if ((object)parentT != null) p = parentT.InverseTransformPoint(p);
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(p.x / localScl.x, p.y / localScl.y, p.z / localScl.z);
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
				return (object)parentT == null ? m : parentT.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix {
			get {
				Vector3 s = new Vector3(1f / localScl.x, 1f / localScl.y, 1f / localScl.z);
				Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, s)
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRot), Vector3.one)
					* Matrix4x4.TRS(-localPos, Quaternion.identity, Vector3.one);
				return (object)parentT == null ? m : m * parentT.worldToLocalMatrix;
			}
		}

		// Points the forward axis at the target, keeping up towards world up.
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		// Turns by Euler angles about the object's own axes.
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);
		}
	}
}
