// Stand-in for the TubeRenderer script (draws a tube through points): the vertices the rope
// drawer hands it; no mesh is built.
using UnityEngine;

public class TubeRenderer : MonoBehaviour {
	public class TubeVertex {
		public Vector3 point;

		public TubeVertex(Vector3 pt, float r, Color c) {
			point = pt;
		}
	}

	public TubeVertex[] vertices;
}
