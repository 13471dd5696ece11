// Stand-in for UnityEngine animation: Animator parameters with "Locomotion" root motion, and Animation clip queues.
using System.Collections.Generic;

namespace UnityEngine {
	// Records the float parameters. Root motion carries the body along its horizontal forward at
	// the "Locomotion" float (the walking speed in units per second).
	public class Animator : Behaviour {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetBool(string name, bool value) { }
		public void SetTrigger(string name) { }
		public void CrossFade(string stateName, float transitionDuration) { }

		internal override void EngineUpdate() {
			if (!enabled) return;
			Vector3 forward = transform.forward;
			forward.y = 0f;
			if (forward.sqrMagnitude < 1e-8f) return;
			transform.position += forward.normalized * (GetFloat("Locomotion") * Time.deltaTime);
		}
	}

	public class AnimationState {
		public string name;
		public float speed = 1f;
		public float time;
		// Clips carry no keys here; each plays for a second at speed 1.
		public float length = 1f;

		public AnimationState(string name) { this.name = name; }
	}

	// Plays queued clips one after another.
	public class Animation : Behaviour {
		readonly List<AnimationState> queue = new List<AnimationState>();
		AnimationState current;

		public AnimationState CrossFadeQueued(string animation) {
			AnimationState s = new AnimationState(animation);
			queue.Add(s);
			return s;
		}

		internal override void EngineUpdate() {
			if (!enabled) return;
			if (current == null && queue.Count > 0) {
				current = queue[0];
				queue.RemoveAt(0);
			}
			if (current == null) return;
			current.time += Time.deltaTime * current.speed;
			if (current.time >= current.length) current = null;
		}
	}
}
