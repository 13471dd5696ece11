// Stand-in for UnityEngine animation: Animator parameters with "Locomotion" root motion, and Animation, which plays nothing.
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
		public float speed = 1f;
	}

	// Clips carry no keys here: nothing plays.
	public class Animation : Behaviour {
		public AnimationState CrossFadeQueued(string animation) { return new AnimationState(); }
	}
}
