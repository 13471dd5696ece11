using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What Unity's editor does when it loads a scene: objects, their components and the inspector
/// fields. Fields the code only shows or clicks get blank placeholders named after the field.
/// </summary>
public static class SceneBuilder {

	static readonly Type[] placeholderTypes = {
		typeof(GameObject), typeof(Transform), typeof(UILabel), typeof(UISprite), typeof(UISlider), typeof(UIToggle),
		typeof(UIButton), typeof(UIGrid), typeof(UIPanel), typeof(UIProgressBar), typeof(UICamera), typeof(Camera),
		typeof(Light), typeof(ParticleSystem),
	};

	public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// Adds the component and gives every unset inspector field of a shown or clicked kind its
	/// placeholder: a child object named after the field.
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component {
		T c = go.GetComponent<T>() ?? go.AddComponent<T>();
		Wire(c);
		return c;
	}

	public static void Wire(Component c) {
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.FieldType == typeof(AudioClip) && f.GetValue(c) == null) {
				f.SetValue(c, new AudioClip(f.Name, 1f));
			} else if (f.FieldType == typeof(AudioClip[]) && f.GetValue(c) == null) {
				f.SetValue(c, new AudioClip[] { new AudioClip(f.Name, 1f) });
			} else if (Array.IndexOf(placeholderTypes, f.FieldType) >= 0 && (f.GetValue(c) as UnityEngine.Object) == null) {
				GameObject child = Obj(f.Name, c.transform);
				if (f.FieldType == typeof(GameObject)) {
					if (f.Name.EndsWith("Button")) {
						child.AddComponent<UISprite>();
					}
					f.SetValue(c, child);
				} else if (f.FieldType == typeof(Transform)) {
					f.SetValue(c, child.transform);
				} else {
					if (f.FieldType == typeof(UICamera)) {
						child.AddComponent<Camera>();
					}
					f.SetValue(c, child.AddComponent(f.FieldType));
				}
			}
		}
	}

	/// <summary>
	/// A child with the given component, wired like any other.
	/// </summary>
	public static T Child<T>(Transform parent, string name) where T : Component {
		return Add<T>(Obj(name, parent));
	}

	/// <summary>
	/// Moves the parts under a root that the code shows and hides as one.
	/// </summary>
	public static void Under(GameObject root, params Object[] parts) {
		foreach (Object part in parts) {
			Transform t = part is GameObject ? ((GameObject)part).transform : ((Component)part).transform;
			t.parent = root.transform;
		}
	}

	public static UILabel Label(Transform parent, string name, string text = "") {
		UILabel l = Obj(name, parent).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	public static GunStatsWindow Stats(Transform parent, string name) {
		return Child<GunStatsWindow>(parent, name);
	}

	/// <summary>
	/// A blank placeholder model with one material; a skinned one gets a small mesh too.
	/// </summary>
	public static Renderer Model<R>(GameObject go) where R : Renderer {
		R r = go.AddComponent<R>();
		r.sharedMaterial = new Material(Shader.Find("Diffuse"));
		SkinnedMeshRenderer skinned = r as SkinnedMeshRenderer;
		if (skinned != null) {
			skinned.sharedMesh = new Mesh();
			skinned.sharedMesh.vertices = new Vector3[] { Vector3.zero, Vector3.up, Vector3.right };
			skinned.sharedMesh.uv = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero };
			skinned.sharedMesh.triangles = new int[] { 0, 1, 2 };
		}
		return r;
	}

	static T Part<T>(Transform parent, string name, Vector3 pos, int layer) where T : Collider {
		GameObject go = Obj(name, parent, pos.x, pos.y, pos.z);
		go.layer = layer;
		return go.AddComponent<T>();
	}

	public static BoxCollider Box(Transform parent, string name, Vector3 pos, Vector3 size, int layer) {
		BoxCollider b = Part<BoxCollider>(parent, name, pos, layer);
		b.size = size;
		return b;
	}

	public static SphereCollider Sphere(Transform parent, string name, Vector3 pos, float radius, int layer) {
		SphereCollider sphere = Part<SphereCollider>(parent, name, pos, layer);
		sphere.radius = radius;
		return sphere;
	}
}
