// Stand-in for UnityEngine physics: ray casts against box, sphere and capsule colliders; rigidbodies hold values only.
namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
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
					if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) continue;
					if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
					float t;
					Vector3 n;
					if (c.Intersect(ray.origin, dir, distance, out t, out n) && (!found || t < hitInfo.distance)) {
						found = true;
						hitInfo.distance = t;
						hitInfo.point = ray.origin + dir * t;
						hitInfo.normal = n;
						hitInfo.collider = c;
					}
				}
			}
			return found;
		}
	}

	public abstract class Collider : Component {
		public bool enabled = true;

		// Distance along the unit direction dir to the surface within maxDist, and the world normal there.
		// A ray starting inside the collider does not hit it.
		internal abstract bool Intersect(Vector3 origin, Vector3 dir, float maxDist, out float t, out Vector3 normal);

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
		internal override bool Intersect(Vector3 origin, Vector3 dir, float maxDist, out float t, out Vector3 normal) {
			t = 0f;
			normal = Vector3.zero;
			Vector3 la = transform.InverseTransformPoint(origin) - center;
			Vector3 ld = transform.InverseTransformPoint(origin + dir * maxDist) - center - la;
			float[] a = { la.x, la.y, la.z }, d = { ld.x, ld.y, ld.z }, h = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
			int axis = -1;
			float sign = 0f;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(d[i]) < 1e-12f) {
					if (Mathf.Abs(a[i]) > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - a[i]) / d[i], t2 = (h[i] - a[i]) / d[i];
				float s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tNear) { tNear = t1; axis = i; sign = s; }
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar) return false;
			}
			if (axis < 0 || tNear < 0f || tNear > 1f) return false;
			normal = (axis == 0 ? transform.right : (axis == 1 ? transform.up : transform.forward)) * sign;
			t = tNear * maxDist;
			return true;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override bool Intersect(Vector3 origin, Vector3 dir, float maxDist, out float t, out Vector3 normal) {
			Vector3 c = transform.TransformPoint(center);
			float r = radius * Mathf.Max(AxisScale(Vector3.right), Mathf.Max(AxisScale(Vector3.up), AxisScale(Vector3.forward)));
			normal = Vector3.zero;
			if (!RaySphere(origin, dir, c, r, out t) || t > maxDist) return false;
			normal = (origin + dir * t - c).normalized;
			return true;
		}
	}

	public class CapsuleCollider : Collider {
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1; // 0 = X, 1 = Y, 2 = Z axis

		internal override bool Intersect(Vector3 origin, Vector3 dir, float maxDist, out float t, out Vector3 normal) {
			t = 0f;
			normal = Vector3.zero;
			Vector3 x = Vector3.right, y = Vector3.up, z = Vector3.forward;
			Vector3 axisLocal = direction == 0 ? x : (direction == 2 ? z : y);
			float r = radius * Mathf.Max(AxisScale(direction == 0 ? y : x), AxisScale(direction == 2 ? y : z));
			float half = Mathf.Max(height * 0.5f * AxisScale(axisLocal), r) - r;
			Vector3 c = transform.TransformPoint(center);
			Vector3 ax = (transform.TransformPoint(center + axisLocal) - c).normalized;
			Vector3 p0 = c - ax * half, p1 = c + ax * half;
			if ((ClosestOnSegment(origin, p0, p1) - origin).sqrMagnitude <= r * r) return false;

			float best = float.PositiveInfinity, ts;
			if (RaySphere(origin, dir, p0, r, out ts)) best = Mathf.Min(best, ts);
			if (RaySphere(origin, dir, p1, r, out ts)) best = Mathf.Min(best, ts);
			// Side of the cylinder: solve |(o + d t - p0) x ax|^2 = r^2 with the hit between the caps.
			Vector3 w = origin - p0;
			Vector3 dp = dir - ax * Vector3.Dot(dir, ax);
			Vector3 wp = w - ax * Vector3.Dot(w, ax);
			float qa = dp.sqrMagnitude, qb = 2f * Vector3.Dot(dp, wp), qc = wp.sqrMagnitude - r * r;
			float disc = qb * qb - 4f * qa * qc;
			if (qa > 1e-12f && disc >= 0f) {
				float tc = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
				float along = Vector3.Dot(w + dir * tc, ax);
				if (tc >= 0f && along >= 0f && along <= 2f * half) best = Mathf.Min(best, tc);
			}
			if (best > maxDist) return false;
			t = best;
			Vector3 p = origin + dir * t;
			normal = (p - ClosestOnSegment(p, p0, p1)).normalized;
			return true;
		}

		static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b) {
			Vector3 ab = b - a;
			float len2 = ab.sqrMagnitude;
			if (len2 < 1e-12f) return a;
			return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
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
