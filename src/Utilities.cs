/*
 * Static helpers for GameObject hierarchies and particle systems: they set layers, emit from or
 * retime whole particle trees, destroy children and copy local transforms.
 */
using UnityEngine;
using System.Collections.Generic;

public class Utilities : MonoBehaviour
{
    public static void SetAllLayers(GameObject weapon, int layer)
    {
        weapon.layer = layer;
        // Passing true includes inactive children; the array also contains the weapon's own
        // transform.
        Transform[] allChildren = weapon.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allChildren)
        {
            child.gameObject.layer = layer;
        }
    }

    public static void EmitOne(ParticleSystem ps, bool recurse)
    {
        ps.Emit(1);
        Debug.Log(ps.time);
        // The search also finds ps itself, which has emitted already.
        ParticleSystem[] childParticleSystems = recurse ? ps.gameObject.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
        foreach (ParticleSystem childPs in childParticleSystems)
        {
            if (childPs != ps)
            {
                childPs.Emit(1);
            }
        }
    }

    public static void SetPlaybackSpeed(ParticleSystem ps, float speed)
    {
        ps.playbackSpeed = speed;
        // The search includes ps itself, so its speed is set twice to the same value.
        ParticleSystem[] childParticleSystems = ps.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem childPs in childParticleSystems)
        {
            childPs.playbackSpeed = speed;
        }
    }

    public static void DeleteAllChildren(GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        // Only direct children are listed; destroying a GameObject also removes its descendants.
        foreach (Transform child in go.transform) children.Add(child.gameObject);
        children.ForEach(child => Destroy(child));
    }

    public static void DeleteAllChildrenNGUI(GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in go.transform) children.Add(child.gameObject);
        // Works like DeleteAllChildren but removes each child through NGUITools.Destroy.
        children.ForEach(child => NGUITools.Destroy(child));
    }
	
	public static void CopyTransform(Transform fromTrans, Transform toTrans)
	{
		// Only local scale, position and rotation are copied, so the world result depends on
		// toTrans's parent.
		toTrans.localScale = fromTrans.localScale;
		toTrans.localPosition = fromTrans.localPosition;
		toTrans.localRotation = fromTrans.localRotation;
	}
}
