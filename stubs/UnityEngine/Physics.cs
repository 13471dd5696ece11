// Stand-in for UnityEngine physics: ray casts against box and sphere colliders; rigidbodies hold values only.
namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics {
		// Every layer except 2 ("Ignore Raycast").
		const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		// Nearest hit on an enabled collider of an active object whose layer bit is in layerMask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			bool found = false;
			Vector3 dir = ray.direction.normalized;
			foreach (GameObject go in EngineLoop.AllGameObjects()) {
				if (go == null || go.transform.parent != null || !go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponentsInChildren<Collider>()) {
					if (c == null || !c.gameObject.activeInHierarchy) continue;
					if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
					float t;
					if (c.Intersect(ray.origin, dir, distance, out t) && (!found || t < hitInfo.distance)) {
						found = true;
						hitInfo.distance = t;
						hitInfo.point = ray.origin + dir * t;
						hitInfo.collider = c;
					}
				}
			}
			return found;
		}
	}

	public abstract class Collider : Component {
		// Distance along the unit direction dir to the surface within maxDist.
		// A ray starting inside the collider does not hit it.
		internal abstract bool Intersect(Vector3 origin, Vector3 dir, float maxDist, out float t);

		// World length of the transform's local unit axis (the scale the transform applies along it).
		internal float AxisScale(Vector3 axis) {
			return (transform.TransformPoint(axis) - transform.TransformPoint(Vector3.zero)).magnitude;
		}

		internal static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 c, float r, out float t) {
			Vector3 oc = origin - c;
			float b = Vector3.Dot(oc, dir);
			float q = oc.sqrMagnitude - r * r;
			t = 0f;
			if (q <= 0f) return false;
			float disc = b * b - q;
			if (disc < 0f) return false;
			t = -b - Mathf.Sqrt(disc);
			return t >= 0f;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Slab test in the collider's local space; the segment's parameter is the same in both spaces.
		internal override bool Intersect(Vector3 origin, Vector3 dir, float maxDist, out float t) {
			t = 0f;
			Vector3 la = transform.InverseTransformPoint(origin) - center;
			Vector3 ld = transform.InverseTransformPoint(origin + dir * maxDist) - center - la;
			float[] a = { la.x, la.y, la.z }, d = { ld.x, ld.y, ld.z }, h = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = -1;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-12f) {
					if (Mathf.Abs(a[i]) > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - a[i]) / d[i], t2 = (h[i] - a[i]) / d[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tNear) { tNear = t1; axis = i; }
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar) return false;
			}
			if (axis < 0 || tNear < 0f || tNear > 1f) return false;
			t = tNear * maxDist;
			return true;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Intersect(Vector3 origin, Vector3 dir, float maxDist, out float t) {
			Vector3 c = transform.TransformPoint(center);
			float r = radius * Mathf.Max(AxisScale(Vector3.right), Mathf.Max(AxisScale(Vector3.up), AxisScale(Vector3.forward)));
			if (!RaySphere(origin, dir, c, r, out t) || t > maxDist) return false;
			return true;
		}
	}

	// No simulation runs: the body keeps the values it is given.
	public class Rigidbody : Component {
		public bool isKinematic;
		public float sleepVelocity;
		public float sleepAngularVelocity;

		public void AddForceAtPosition(Vector3 force, Vector3 position) {
		}
	}
}
