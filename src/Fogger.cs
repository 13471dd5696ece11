/*
 * Builds a layered fog effect at start: 100 fog copies share one center, each wider and randomly
 * turned about the vertical axis, then are statically batched under fogRoot.
 */
using UnityEngine;

public class Fogger : MonoBehaviour
{
    public GameObject fogPrefab;

    public GameObject fogRoot;
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < 100; i++)
        {
			GameObject fogob = Instantiate(fogPrefab) as GameObject;
			// Radius runs from 3 to 102.
			float rad = 3 + i;


			fogob.transform.position = new Vector3(0, 2,0);
			fogob.transform.localScale = new Vector3(rad, 5, rad);
			fogob.transform.localRotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
			fogob.transform.parent = fogRoot.transform;
        }

		StaticBatchingUtility.Combine(fogRoot);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
