// Stand-in for UnityEngine.GameObject: a named object in the scene holding a Transform and components,
// with an active flag, tag, layer, component look-ups and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool isPrefabRoot; // never in the scene: made by EngineLoop.CreatePrefab
		internal bool keepOnLoad;   // DontDestroyOnLoad
		readonly Transform trans;

		public GameObject(string name) {
			this.name = name;
			trans = new Transform();
			Attach(trans);
			EngineLoop.objects.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get {
				if (destroyed || !activeSelfValue) return false;
				Transform p = trans.parent;
				return (object)p == null ? !isPrefabRoot : p.gameObject.activeInHierarchy;
			}
		}

		// Activating wakes the scripts that have not had Awake yet; deactivating stops their coroutines.
		public void SetActive(bool value) {
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			EngineLoop.HierarchyChanged(this);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (GameObject go in EngineLoop.AllGameObjects())
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			EngineLoop.RegisterComponent(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy) EngineLoop.Awake(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T) return (T)(object)c;
			return default(T);
		}
		// By class name, as scripts name themselves.
		public Component GetComponent(string type) {
			foreach (Component c in components)
				if (c.GetType().Name == type) return c;
			return null;
		}

		// This object's and its descendants' components, depth first; inactive objects only when asked.
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> found) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T) found.Add((T)(object)c);
			foreach (Transform child in go.trans.children) Collect(child.gameObject, includeInactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		// Calls the method of that name (any visibility, no or one parameter) on every script of an active object.
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray()) {
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					if (EngineLoop.CallMessage((MonoBehaviour)c, methodName, value)) received = true;
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}
}
