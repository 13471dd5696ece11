// Stand-in for Unity's player loop (EngineLoop is not a Unity API: the host and tests drive it), with
// Time, coroutines and their yield instructions. Errors thrown by scripts are logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float time { get { return (float)EngineLoop.now; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
		public static float timeScale { get; set; } = 1f;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Waits while keepWaiting is true (checked once a frame).
	public abstract class CustomYieldInstruction {
		public abstract bool keepWaiting { get; }
	}

	// A running routine: a stack of enumerators (a yielded IEnumerator runs nested). Yielding a Coroutine
	// waits until it has finished.
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitFor;
		double resumeAt;
		int yieldFrame;
		Coroutine waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool Ready() {
			if (EngineLoop.frame <= yieldFrame) return false;
			if (waitFor is WaitForSeconds) return EngineLoop.now >= resumeAt - 1e-5;
			if (waitFor is Coroutine) return ((Coroutine)waitFor).done;
			if (waitFor is CustomYieldInstruction) return !((CustomYieldInstruction)waitFor).keepWaiting;
			return true;
		}

		internal void Advance() {
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					EngineLoop.LogException(e);
					done = true;
					return;
				}
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) Finish();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) {
					stack.Push((IEnumerator)y);
					continue;
				}
				waitFor = y;
				yieldFrame = EngineLoop.frame;
				if (y is WaitForSeconds) resumeAt = EngineLoop.now + ((WaitForSeconds)y).seconds;
				if (y is Coroutine && !((Coroutine)y).done) ((Coroutine)y).waiter = this;
				return;
			}
		}

		// A routine waiting on this one goes on in the same frame.
		void Finish() {
			done = true;
			if (waiter != null && !waiter.done && !waiter.owner.destroyed && waiter.owner.gameObject.activeInHierarchy) {
				waiter.yieldFrame = -1;
				waiter.Advance();
			}
		}
	}

	public static class EngineLoop {
		public const float FrameTime = 1f / 60f;

		// Called once a frame after Update, before coroutines go on.
		public static event Action onFrame;

		internal static double now;
		internal static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> updaters = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, bool> hasEngineUpdate = new Dictionary<Type, bool>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// One frame: Start for new scripts, FixedUpdate, Update, onFrame, the stand-ins' engine updates,
		// coroutines, then the destroys that are due.
		public static void Step() {
			Compact();
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			now += Time.deltaTime;
			MonoBehaviour[] scripts = behaviours.ToArray();
			foreach (MonoBehaviour b in scripts) {
				if (b.awoken && !b.started && Runs(b)) {
					b.started = true;
					object r = Call(b, "Start", null);
					if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
				}
			}
			foreach (MonoBehaviour b in scripts) if (b.started && Runs(b)) Call(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in scripts) if (b.started && Runs(b)) Call(b, "Update", null);
			if (onFrame != null) {
				try { onFrame(); } catch (Exception e) { LogException(e); }
			}
			foreach (Component c in updaters.ToArray()) {
				if (c.destroyed || !c.go.activeInHierarchy || (c is Behaviour && !((Behaviour)c).enabled)) continue;
				try { c.EngineUpdate(); } catch (Exception e) { LogException(e); }
			}
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.Ready()) co.Advance();
			var due = pendingDestroys.Where(p => p.Value <= now + 1e-5).ToList();
			pendingDestroys.RemoveAll(p => p.Value <= now + 1e-5);
			foreach (var p in due) if (!p.Key.destroyed) DestroyNow(p.Key);
		}

		// Steps until s seconds of unscaled frame time have passed.
		public static void RunSeconds(float s) {
			int n = (int)Math.Ceiling(s / FrameTime - 1e-4);
			for (int i = 0; i < n; i++) Step();
		}

		// Destroys everything and starts the clock again (timeScale 1), for a clean test.
		public static void Reset() {
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) DestroyNow(go);
			objects.Clear();
			behaviours.Clear();
			updaters.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			now = 0;
			frame = 0;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
		}

		// Live objects in the scene, active or not, in creation order (prefabs are not in the scene).
		public static IEnumerable<GameObject> AllGameObjects() {
			return objects.Where(go => !go.destroyed && !IsPrefab(go)).ToList();
		}

		// A root that is never in the scene (no Awake, Start or Update for it or what is under it); the host
		// builds prefabs this way, parenting children under it before adding their scripts.
		public static GameObject CreatePrefab(string name) {
			GameObject go = new GameObject(name);
			go.isPrefabRoot = true;
			return go;
		}

		// A level load: destroys every scene root not kept by DontDestroyOnLoad.
		public static void DestroyLevelObjects() {
			foreach (GameObject go in AllGameObjects())
				if (!go.destroyed && (object)go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
		}

		static bool IsPrefab(GameObject go) {
			while ((object)go.transform.parent != null) go = go.transform.parent.gameObject;
			return go.isPrefabRoot;
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

		static void Compact() {
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			updaters.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		internal static void RegisterComponent(Component c) {
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			Type t = c.GetType();
			bool has;
			if (!hasEngineUpdate.TryGetValue(t, out has)) {
				MethodInfo m = t.GetMethod("EngineUpdate", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				hasEngineUpdate[t] = has = m.DeclaringType != typeof(Component);
			}
			if (has) updaters.Add(c);
		}

		internal static void Awake(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null || b.awoken || b.destroyed) return;
			b.awoken = true;
			Call(b, "Awake", null);
		}

		// Wakes the scripts of an object that is now active, and its children's, parents first.
		internal static void Awaken(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform.children.ToArray()) Awaken(child.gameObject);
		}

		internal static void HierarchyChanged(GameObject go) {
			if (go.activeInHierarchy) Awaken(go);
			else StopInactiveCoroutines();
		}

		static void StopInactiveCoroutines() {
			foreach (Coroutine co in coroutines)
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void DestroyNow(Object obj) {
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if ((object)go != null) {
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.transform.SetParentLocal(null);
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			} else if ((object)comp != null) {
				if (comp is Transform) {
					Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
					return;
				}
				comp.go.components.Remove(comp);
				comp.destroyed = true;
			} else {
				obj.destroyed = true;
			}
			StopInactiveCoroutines();
		}

		// Script message by name: any visibility, declared in the script's class or a base class.
		static MethodInfo FindMethod(Type t, string name) {
			var key = new KeyValuePair<Type, string>(t, name);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type s = t; m == null && s != typeof(MonoBehaviour) && s != null; s = s.BaseType)
				m = s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			methods[key] = m;
			return m;
		}

		static object Call(MonoBehaviour b, string name, object arg) {
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return null;
			try {
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
				return null;
			}
		}

		internal static bool CallMessage(MonoBehaviour b, string name, object arg) {
			if (FindMethod(b.GetType(), name) == null) return false;
			Call(b, name, arg);
			return true;
		}

		internal static void LogException(Exception e) {
			Console.Error.WriteLine("Exception: " + e);
		}
	}
}
