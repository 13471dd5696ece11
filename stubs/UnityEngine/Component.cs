// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: parts attached to a GameObject.
// Scripts get Awake, Start, FixedUpdate, Update and coroutines from EngineLoop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }

		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public AudioSource audio { get { return go.audio; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }

		// Engine-side work of stand-in components, once a frame after Update while the object is active
		// (and, for a Behaviour, enabled).
		internal virtual void EngineUpdate() { }
	}

	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		// Runs the routine at once up to its first yield; it goes on after Update each frame. Fails (null)
		// on an inactive object, as in Unity.
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
	}
}
