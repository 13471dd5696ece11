// Stand-in for NGUI's NGUITools and EventDelegate: adding and removing children, finding a
// component up the hierarchy, and callback lists.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools {
	// Instantiates the prefab under the parent with an identity local pose, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = Object.Instantiate(prefab) as GameObject;
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	// A GameObject leaves its parent at once; the object itself goes at the end of the frame.
	public static void Destroy(Object obj) {
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static T FindInParents<T>(GameObject go) where T : Component {
		for (Transform t = go.transform; t != null; t = t.parent) {
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

public class EventDelegate {
	public delegate void Callback();

	Callback callback;

	public static void Add(List<EventDelegate> list, Callback callback) {
		EventDelegate del = new EventDelegate();
		del.callback = callback;
		list.Add(del);
	}

	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate del in list.ToArray()) del.callback();
	}
}
