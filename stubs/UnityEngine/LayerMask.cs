// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the project's layer names.
namespace UnityEngine {
	public struct LayerMask {
		// Unity's built-in layers, then the game's own from 8 up.
		static readonly string[] names = {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Gun", "T4MObj", "ZombieHitCollider"
		};

		int mask;

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int v) { LayerMask m = new LayerMask(); m.mask = v; return m; }

		// -1 for a name that is not a layer.
		public static int NameToLayer(string layerName) {
			return layerName == null ? -1 : System.Array.IndexOf(names, layerName);
		}
	}
}
