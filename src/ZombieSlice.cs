/*
 * Severs a zombie at a named joint through LimbHacker, hands both resulting pieces to the zombie's
 * container for timed cleanup, has the manager freeze them after 5 seconds, and plays a blood
 * burst at the cut.
 */
using UnityEngine;
using System.Collections;

public class ZombieSlice : MonoBehaviour {

    // Use this for initialization
    IEnumerator Start()
    {
		yield return new WaitForSeconds(3);
    }
	
	public GameObject bloodExplosion;
	
	public GameObject stump;

	/// <summary>
	/// Searches t and its active descendants for the first object with exactly this name, returning
	/// null if none matches.
	/// </summary>
	Transform FindRecursively(Transform t, string name)
	{
		Transform[] found = t.gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform tfound in found)
		{
			if(tfound.gameObject.name.Equals(name))
			{
				return tfound;
			}
		}
		return null;
	}

	public void Slice(Transform sliceTrans, float rootToTip = 0, bool isNeck = false, bool isExplode = false)
	{
		GameObject[] parts = LimbHacker.instance.severByJoint(this.gameObject, sliceTrans.gameObject.name, rootToTip);

		ZombieManager.instance.StartCoroutine(ZombieManager.instance.MakePartsSleep(parts));

		Debug.Log("Adding sliced parts!");

		this.GetComponent<Zombie>().container.deadParts.Add(parts[0]);
		this.GetComponent<Zombie>().container.deadParts.Add(parts[1]);

		GameObject go = GameObject.Instantiate(ZombieManager.instance.bloodExplosion.gameObject) as GameObject;
		// Neck cuts put the burst on the joint of the same name inside parts[0]; an exploding head
		// also spawns the head prefab, tracked as a dead part.
		if(isNeck)
		{
			Transform loc = FindRecursively(parts[0].transform, sliceTrans.gameObject.name);
			go.transform.parent = loc;
			go.transform.localPosition = new Vector3(0, 0, 0);
			go.transform.localRotation = Quaternion.identity;
			if(isExplode)
			{
				GameObject headExplosion = GameObject.Instantiate(ZombieManager.instance.headExplodePrefab, sliceTrans.position, Quaternion.identity) as GameObject;
				this.GetComponent<Zombie>().container.deadParts.Add(headExplosion);
				
				// The blood effect is a child of parts[0], so destroying it destroys the effect too.
				Destroy(parts[0]);
			}
		}
		else
		{
			// Other cuts parent the burst to sliceTrans at its origin.
			go.transform.parent = sliceTrans;
			go.transform.localPosition = new Vector3(0, 0, 0);
			go.transform.localRotation = Quaternion.identity;
		}
		go.particleSystem.Play();
		Debug.Log("Blood explosion loc: " + go.transform.position + " Forward: " + go.transform.forward);
	}
}
