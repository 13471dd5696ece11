// Stand-in for UnityEngine navigation: the whole world is walkable, so every path runs straight to its end.
namespace UnityEngine {
	public enum NavMeshPathStatus { PathComplete }

	public enum ObstacleAvoidanceType { HighQualityObstacleAvoidance }

	public struct NavMeshHit {
		public Vector3 position;
	}

	public class NavMeshPath {
		public NavMeshPathStatus status;
	}

	public static class NavMesh {
		// The point itself is on the walkable world.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) {
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			return true;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) {
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	// Plans straight to the destination over flat ground. Moves the transform only when updatePosition is set.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float acceleration = 8f;
		public float stoppingDistance;
		public float radius = 0.5f;
		public float height = 2f;
		public float baseOffset;
		public bool updatePosition = true;
		public bool updateRotation = true;
		public ObstacleAvoidanceType obstacleAvoidanceType;

		bool hasDestination;
		Vector3 destination;

		public bool SetDestination(Vector3 target) {
			if (!enabled || !gameObject.activeInHierarchy) return false;
			destination = target;
			hasDestination = true;
			return true;
		}

		// The destination at the agent's own height while it has one (the navmesh is flat under
		// it), else where the agent stands.
		public Vector3 steeringTarget {
			get { return hasDestination ? Level(destination) : transform.position; }
		}

		// Along the ground straight at the destination at full speed; zero once within
		// stoppingDistance or when disabled.
		public Vector3 desiredVelocity {
			get {
				if (!hasDestination || !enabled) return Vector3.zero;
				Vector3 to = Level(destination) - transform.position;
				if (to.magnitude <= stoppingDistance || to.magnitude < 1e-4f) return Vector3.zero;
				return to.normalized * speed;
			}
		}

		Vector3 Level(Vector3 p) {
			return new Vector3(p.x, transform.position.y, p.z);
		}

		internal override void EngineUpdate() {
			if (!enabled || !updatePosition) return;
			Vector3 v = desiredVelocity;
			if (v.sqrMagnitude == 0f) return;
			Vector3 to = Level(destination) - transform.position;
			float step = speed * Time.deltaTime;
			float room = to.magnitude - stoppingDistance;
			transform.position += v.normalized * (step < room ? step : room);
			Vector3 flat = new Vector3(v.x, 0f, v.z);
			if (updateRotation && flat.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}
}
