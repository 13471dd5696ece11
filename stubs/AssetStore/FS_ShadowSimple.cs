// Stand-in for the FS_ShadowSimple asset-store shadow: the light settings the game sets; nothing
// is drawn.
using UnityEngine;

public class FS_ShadowSimple : MonoBehaviour {
	public GameObject lightSource;
	public bool useLightSource;
}
