using UnityEngine;

public class Force60FPS : MonoBehaviour
{
	void Awake()
	{
		// Set in Awake so the cap applies before the first frame renders.
		Application.targetFrameRate = 60;
	}

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
