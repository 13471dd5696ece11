// Stand-in for UnityEngine.Object: the base of engine objects. A destroyed object equals null and
// converts to false; Instantiate clones a whole hierarchy; Destroy takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) {
			if (other != null && !(other is Object)) return false;
			return this == (other as Object);
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		// Takes effect at the end of the frame in which t seconds (scaled time) have passed.
		public static void Destroy(Object obj, float t) {
			if (!IsNull(obj)) EngineLoop.pendingDestroys.Add(new KeyValuePair<Object, double>(obj, EngineLoop.now + t));
		}

		public static void DestroyImmediate(Object obj) {
			if (!IsNull(obj)) EngineLoop.DestroyNow(obj);
		}

		// Keeps the object's whole hierarchy (from its root) through level loads.
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if ((object)go == null) return;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keepOnLoad = true;
		}

		// First live component of type T on an object active in the scene.
		public static T FindObjectOfType<T>() where T : Object {
			foreach (GameObject go in EngineLoop.AllGameObjects()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is T && !c.destroyed) return (T)(Object)c;
			}
			return null;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Clone(original, true, position, rotation);
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }

		// A GameObject (or a Component's object) is cloned with its children as a new root; its fields that
		// point into the cloned hierarchy point at the clones. Other objects are copied member by member.
		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if ((object)src == null && original is Component) src = ((Component)original).gameObject;
			if ((object)src == null) {
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneObjects(src, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = placed ? position : src.transform.position;
			root.transform.localRotation = placed ? rotation : src.transform.rotation;
			EngineLoop.Awaken(root);
			return (Object)map[original];
		}

		static GameObject CloneObjects(GameObject src, Dictionary<object, object> map) {
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfValue = src.activeSelfValue;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)c).enabled;
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray())
				CloneObjects(child.gameObject, map).transform.SetParentLocal(go.transform);
			return go;
		}

		// Copies the fields a script or stand-in declares (not the engine's bookkeeping in the base classes).
		static void CopyFields(object src, object dst, Dictionary<object, object> map) {
			for (Type t = src.GetType(); t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v;
					if (CopyValue(f.GetValue(src), map, out v)) f.SetValue(dst, v);
				}
			}
		}

		// False when the clone keeps its own value (delegates: subscriptions are not carried over).
		// Engine objects are remapped into the clone; arrays, lists, dictionaries and [Serializable]
		// classes of the game are copied; anything else is shared.
		static bool CopyValue(object v, Dictionary<object, object> map, out object copy) {
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType) return true;
			object done;
			if (map.TryGetValue(v, out done)) { copy = done; return true; }
			if (v is Object) return true;
			if (v is Delegate) return false;
			Type t = v.GetType();
			if (v is Array) {
				Array a = (Array)v;
				Type et = t.GetElementType();
				Array na = et.IsValueType || et == typeof(string) ? (Array)a.Clone() : Array.CreateInstance(et, a.Length);
				map[v] = na;
				if (!(et.IsValueType || et == typeof(string)))
					for (int i = 0; i < a.Length; i++) na.SetValue(CopyElement(a.GetValue(i), map), i);
				copy = na;
			} else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CopyElement(e, map));
				copy = nl;
			} else if (v is IDictionary && t.GetConstructor(Type.EmptyTypes) != null) {
				IDictionary nd = (IDictionary)Activator.CreateInstance(t);
				map[v] = nd;
				foreach (DictionaryEntry e in (IDictionary)v) nd[CopyElement(e.Key, map)] = CopyElement(e.Value, map);
				copy = nd;
			} else if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly) {
				object n = RuntimeHelpers.GetUninitializedObject(t);
				map[v] = n;
				CopyFields(v, n, map);
				copy = n;
			}
			return true;
		}

		static object CopyElement(object e, Dictionary<object, object> map) {
			object c;
			return CopyValue(e, map, out c) ? c : e;
		}
	}
}
