// Stand-in for UnityEngine.Camera: a perspective (or orthographic) view from its transform onto the screen; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public enum CameraClearFlags { SolidColor, Nothing }

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public int cullingMask = -1;    // the layers it draws

		const float near = 0.3f, far = 1000f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in Active()) {
					if (c.gameObject.tag == "MainCamera") return c;
				}
				return null;
			}
		}

		// Enabled cameras on active objects.
		internal static IEnumerable<Camera> Active() {
			foreach (GameObject go in EngineLoop.AllGameObjects()) {
				if (go == null || go.transform.parent != null || !go.activeInHierarchy) continue;
				foreach (Camera c in go.GetComponentsInChildren<Camera>()) {
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) yield return c;
				}
			}
		}

		// Pixel size of what the camera draws into: its target texture, else the screen.
		float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		// The point in camera space: x right, y up, z forward, with the transform's scale left out.
		Vector3 ToCamera(Vector3 p) {
			Vector3 d = p - transform.position;
			return new Vector3(Vector3.Dot(d, transform.right), Vector3.Dot(d, transform.up), Vector3.Dot(d, transform.forward));
		}

		// Half height of the view at camera depth z.
		float HalfHeight(float z) {
			return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		// Pixels from the bottom left, z the distance in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = ToCamera(position);
			float hh = HalfHeight(c.z), hw = hh * pixelWidth / pixelHeight;
			return new Vector3((0.5f + 0.5f * c.x / hw) * pixelWidth, (0.5f + 0.5f * c.y / hh) * pixelHeight, c.z);
		}

		// Whether a sphere around center reaches into the view between the clip planes.
		internal bool Sees(Vector3 center, float radius) {
			Vector3 c = ToCamera(center);
			if (c.z + radius < near || c.z - radius > far) return false;
			float hh = HalfHeight(Mathf.Max(c.z, near)), hw = hh * pixelWidth / pixelHeight;
			return Mathf.Abs(c.x) <= hw + radius && Mathf.Abs(c.y) <= hh + radius;
		}
	}
}
