using UnityEngine;

/// <summary>
/// The scope's night-vision overlay. InGameControls switches its object on and off and scales it
/// with the zoom; the overlay itself is the sprites under it.
/// </summary>
public class NightVision : MonoBehaviour {
}
