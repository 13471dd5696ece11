// Stand-in for UnityEngine rendering data: renderers, materials, textures, meshes and lights. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public enum FilterMode { Bilinear }
	public enum RenderTextureFormat { Default }
	public enum RenderTextureReadWrite { Default }
	public enum LightShadows { None }

	public class Shader : Object {
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name) {
			Shader s;
			if (!shaders.TryGetValue(name, out s)) {
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}
	}

	public class Texture : Object {
		public FilterMode filterMode = FilterMode.Bilinear;
		public int width { get; private set; }
		public int height { get; private set; }

		protected Texture(int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) : base(width, height) { }
	}

	public class RenderTexture : Texture {
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : base(width, height) { }
	}

	public class Material : Object {
		public Color color = Color.white;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal Renderer owner; // the renderer that made this copy for itself

		public Material(Shader shader) {
			name = shader != null ? shader.name : "";
		}

		public Material(Material source) {
			name = source.name;
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture {
			get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
		}

		public Vector2 mainTextureOffset {
			set { }
		}

		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { }
	}

	public struct BoneWeight {
		public int boneIndex0, boneIndex1, boneIndex2, boneIndex3;
	}

	public struct CombineInstance {
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	// Arrays go in and out as copies, as in the engine.
	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		BoneWeight[] weights = new BoneWeight[0];
		List<int[]> subMeshes = new List<int[]>();
		internal Vector3 boundsMin, boundsMax;

		public Vector3[] vertices {
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); RecalculateBounds(); }
		}
		public int vertexCount { get { return verts.Length; } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])weights.Clone(); } set { weights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { set { } }
		public int subMeshCount { get { return subMeshes.Count; } }

		// All submeshes' triangles in order; setting them makes one submesh.
		public int[] triangles {
			get {
				List<int> all = new List<int>();
				foreach (int[] s in subMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set { subMeshes = new List<int[]> { (int[])value.Clone() }; }
		}

		public void RecalculateBounds() {
			boundsMin = boundsMax = verts.Length > 0 ? verts[0] : Vector3.zero;
			foreach (Vector3 v in verts) {
				boundsMin = new Vector3(Mathf.Min(boundsMin.x, v.x), Mathf.Min(boundsMin.y, v.y), Mathf.Min(boundsMin.z, v.z));
				boundsMax = new Vector3(Mathf.Max(boundsMax.x, v.x), Mathf.Max(boundsMax.y, v.y), Mathf.Max(boundsMax.z, v.z));
			}
		}

		// Appends the meshes' vertices (through their matrices when useMatrices), uvs and triangles.
		// With mergeSubMeshes all triangles form one submesh, else each source submesh stays its own.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) {
			List<Vector3> v = new List<Vector3>();
			List<Vector2> uv = new List<Vector2>();
			List<int> merged = new List<int>();
			List<int[]> subs = new List<int[]>();
			foreach (CombineInstance ci in combine) {
				Mesh m = ci.mesh;
				int offset = v.Count;
				for (int i = 0; i < m.verts.Length; i++) {
					v.Add(useMatrices ? ci.transform.MultiplyPoint3x4(m.verts[i]) : m.verts[i]);
					uv.Add(i < m.uvs.Length ? m.uvs[i] : Vector2.zero);
				}
				foreach (int[] s in m.subMeshes) {
					int[] shifted = new int[s.Length];
					for (int i = 0; i < s.Length; i++) shifted[i] = s[i] + offset;
					if (mergeSubMeshes) merged.AddRange(shifted);
					else subs.Add(shifted);
				}
			}
			if (mergeSubMeshes) subs.Add(merged.ToArray());
			verts = v.ToArray();
			uvs = uv.ToArray();
			subMeshes = subs;
			RecalculateBounds();
		}
	}

	public class Renderer : Component {
		Material[] mats = new Material[0];

		public Material sharedMaterial {
			get { return mats.Length > 0 ? mats[0] : null; }
			set {
				mats = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
				mats[0] = value;
			}
		}

		// The renderer's own copy of the first material, made on first use.
		public Material material {
			get { return Instance(0); }
		}

		public Material[] materials {
			get {
				for (int i = 0; i < mats.Length; i++) Instance(i);
				return (Material[])mats.Clone();
			}
			set { mats = (Material[])value.Clone(); }
		}

		Material Instance(int i) {
			if (i >= mats.Length || mats[i] == null) return null;
			if (mats[i].owner != this) {
				Material copy = new Material(mats[i]);
				copy.name = mats[i].name + " (Instance)";
				copy.owner = this;
				mats[i] = copy;
			}
			return mats[i];
		}

		internal virtual Mesh RenderMesh { get { return null; } }

		// Seen by an enabled camera on an active object that draws its layer: the mesh's bounds (or
		// the object's position when there is no mesh) lie at least partly inside the camera's view.
		public bool isVisible {
			get {
				if (!gameObject.activeInHierarchy) return false;
				Vector3 c = transform.position;
				float r = 0f;
				Mesh m = RenderMesh;
				if (m != null && m.vertexCount > 0) {
					c = transform.TransformPoint((m.boundsMin + m.boundsMax) * 0.5f);
					r = (transform.TransformPoint(m.boundsMax) - transform.TransformPoint(m.boundsMin)).magnitude * 0.5f;
				}
				foreach (Camera cam in Camera.Active()) {
					if ((cam.cullingMask & (1 << gameObject.layer)) != 0 && cam.Sees(c, r)) return true;
				}
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SkinnedMeshRenderer : Renderer {
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];

		internal override Mesh RenderMesh { get { return sharedMesh; } }

		// The posed mesh in the renderer's space, rotation and position removed but scale kept. No
		// animation poses the bones here, so the pose is the shared mesh as the transform places it.
		public void BakeMesh(Mesh mesh) {
			Vector3[] v = sharedMesh.vertices;
			Vector3 p = transform.position, right = transform.right, up = transform.up, fwd = transform.forward;
			for (int i = 0; i < v.Length; i++) {
				Vector3 w = transform.TransformPoint(v[i]) - p;
				v[i] = new Vector3(Vector3.Dot(w, right), Vector3.Dot(w, up), Vector3.Dot(w, fwd));
			}
			mesh.vertices = v;
			mesh.uv = sharedMesh.uv;
			mesh.triangles = sharedMesh.triangles;
		}
	}

	public class Light : Behaviour {
		public LightShadows shadows;
	}
}
