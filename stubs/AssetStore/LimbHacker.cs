// Stand-in for the Limb Hacker asset-store package: LimbHacker.severByJoint, Hackable and
// ToRagdollOrNot. No mesh is cut: the joint's subtree is moved out to a new object.
using System;
using UnityEngine;

public class LimbHacker {
	static LimbHacker mInstance;

	public static LimbHacker instance {
		get {
			if (mInstance == null) mInstance = new LimbHacker();
			return mInstance;
		}
	}

	// Returns { severed piece, remainder }. The piece is a new root object at the joint holding
	// the joint's subtree; the remainder is go itself with all its components. When the joint or
	// a joint above it is listed in go's ToRagdollOrNot.bones, the remainder becomes a lifeless
	// ragdoll lying on its back: its Animator and NavMeshAgent are disabled and its own scripts
	// (all but Hackable and ToRagdollOrNot) are destroyed. The cut is at the joint, whatever
	// rootToTip says.
	public GameObject[] severByJoint(GameObject go, string jointName, float rootToTip) {
		Transform joint = null;
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
			if (t != go.transform && t.gameObject.name == jointName) {
				joint = t;
				break;
			}
		}

		bool ragdoll = false;
		ToRagdollOrNot rag = go.GetComponent<ToRagdollOrNot>();
		if (rag != null && rag.bones != null) {
			for (Transform t = joint; t != go.transform; t = t.parent) {
				if (Array.IndexOf(rag.bones, t) >= 0) ragdoll = true;
			}
		}

		GameObject piece = new GameObject(go.name + " (severed " + jointName + ")");
		piece.layer = go.layer;
		piece.transform.position = joint.position;
		piece.transform.rotation = joint.rotation;
		joint.parent = piece.transform;

		if (ragdoll) {
			// A ragdoll falls: here the body tips over backwards about its feet.
			go.transform.rotation = Quaternion.AngleAxis(-90f, go.transform.right) * go.transform.rotation;
			Animator animator = go.GetComponent<Animator>();
			if (animator != null) animator.enabled = false;
			NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
			if (agent != null) agent.enabled = false;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true)) {
				if (b.gameObject == go && !(b is Hackable) && !(b is ToRagdollOrNot)) UnityEngine.Object.Destroy(b);
			}
		}
		return new GameObject[] { piece, go };
	}
}

public class Hackable : MonoBehaviour {
	public Transform[] severables;
}

public class ToRagdollOrNot : MonoBehaviour {
	public Transform[] bones;
}
