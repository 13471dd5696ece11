using UnityEngine;

public class SceneExtras : MonoBehaviour
{
    /// <summary>
    /// Only holds a hanging zombie reference; Start does nothing.
    /// </summary>
    public HangingZombie hangingZombie;
    // Use this for initialization
    void Start()
    {
    }


}
