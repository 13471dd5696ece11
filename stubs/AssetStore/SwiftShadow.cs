// Stand-in for the Swift Shadow asset-store package: the blob shadow's settings as the game sets
// them; nothing is drawn.
using UnityEngine;

public class SwiftShadow : MonoBehaviour {
	public enum LightVectorSourceEnum { StaticVector }

	public LayerMask LayerMask;
	public float ShadowSize;
	public Color Color;
	public LightVectorSourceEnum LightVectorSource;
	public Vector3 LightVector;
	public bool CullInvisible;
}
