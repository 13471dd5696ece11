/*
 * In Awake, merges each SkinnedMeshRenderer found under this object into one skinned mesh on a new
 * renderer here. For each source it shifts the bone weight indices by the bones already collected,
 * appends its bones and queues its mesh with its world matrix, then destroys the source object.
 * Bind poses come from the bones' current worldToLocal matrices, and the new renderer takes the
 * material of the last source processed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinnedMeshCombiner : MonoBehaviour
{

    void Awake()
    {
        SkinnedMeshRenderer[] smrs = GetComponentsInChildren<SkinnedMeshRenderer>();
        List<Transform> combinedBones = new List<Transform>();
        List<BoneWeight> combinedBoneWeights = new List<BoneWeight>();
        List<CombineInstance> combine = new List<CombineInstance>();
        List<Texture2D> combineTexture = new List<Texture2D>();

        int c = 0;
        foreach (SkinnedMeshRenderer smr in smrs) c += smr.sharedMesh.subMeshCount;
        int[] meshIndex = new int[c];

        int boneOffset = 0;
        Material lastMaterial = null;
        for (int i = 0; i < smrs.Length; i++)
        {
            SkinnedMeshRenderer smr = smrs[i];
            lastMaterial = smr.material;
            BoneWeight[] meshBoneweight = smr.sharedMesh.boneWeights;
            foreach (BoneWeight bw in meshBoneweight)
            {
                BoneWeight bWeight = bw;
                // Example: with two sources of 20 bones each, index 3 in the second mesh becomes
                // 23 in the combined bone list.
                bWeight.boneIndex0 += boneOffset;
                bWeight.boneIndex1 += boneOffset;
                bWeight.boneIndex2 += boneOffset;
                bWeight.boneIndex3 += boneOffset;
                combinedBoneWeights.Add(bWeight);
            }
            boneOffset += smr.bones.Length;
            Transform[] bones = smr.bones;
            foreach (Transform bone in bones) combinedBones.Add(bone);
            if (smr.material.mainTexture != null) combineTexture.Add(smr.renderer.material.mainTexture as Texture2D);
            CombineInstance ci = new CombineInstance();
            ci.mesh = smr.sharedMesh;
            meshIndex[i] = ci.mesh.vertexCount;

            ci.transform = smr.transform.localToWorldMatrix;
            combine.Add(ci);
            Destroy(smr.gameObject);
        }
        // Bind poses must line up one-to-one with r.bones, so both are built from combinedBones in
        // the same order.
        List<Matrix4x4> bindPoses = new List<Matrix4x4>();
        for (int i = 0; i < combinedBones.Count; i++)
            bindPoses.Add(combinedBones[i].worldToLocalMatrix);

        SkinnedMeshRenderer r = gameObject.AddComponent<SkinnedMeshRenderer>();
        r.sharedMesh = new Mesh();
        // Merging submeshes and applying each instance's matrix puts all vertices in world space,
        // matching the world-based bind poses.
        r.sharedMesh.CombineMeshes(combine.ToArray(), true, true);
        r.sharedMaterial = lastMaterial;
        r.bones = combinedBones.ToArray();
        // Weights are assigned after combining, and their count must match the combined vertex
        // count; they follow the same source order as the meshes.
        r.sharedMesh.boneWeights = combinedBoneWeights.ToArray();
        r.sharedMesh.bindposes = bindPoses.ToArray();
        r.sharedMesh.RecalculateBounds();
    }
}
