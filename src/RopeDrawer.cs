using UnityEngine;

public class RopeDrawer : MonoBehaviour {
	
	public TubeRenderer ropeRenderer;
	public GameObject rope;
	public Transform topOfRopeTrans;
	public Transform ropeInsertionPoint; // local zombie transform
	private TubeRenderer.TubeVertex startRope;
	private TubeRenderer.TubeVertex endRope;
	private TubeRenderer.TubeVertex[] ropeVerts = new TubeRenderer.TubeVertex[2]; 
	
	// Use this for initialization
	void Start () 
	{
		// Both ends are white, 0.01 wide, and start at the origin.
		startRope = new TubeRenderer.TubeVertex(Vector3.zero, 0.01f, Color.white);
		endRope = new TubeRenderer.TubeVertex(Vector3.zero, 0.01f, Color.white);
		ropeVerts[0] = startRope;
		ropeVerts[1] = endRope;
		
		// set the insertion point
		endRope.point = ropeInsertionPoint.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Both ends are refreshed every frame to follow their anchors.
		startRope.point = topOfRopeTrans.position;
		endRope.point = ropeInsertionPoint.position;
		ropeRenderer.vertices = ropeVerts;
	}
}
