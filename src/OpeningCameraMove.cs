using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class OpeningCameraMove : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Vector3 start = transform.position;
        // Eases x to 8 over 10 seconds and back, forever; y and z stay fixed.
        HOTween.To(transform, 10, new TweenParms().Prop("position", new Vector3(8, start.y, start.z)).Ease(EaseType.EaseInOutQuad).Loops(-1, LoopType.Yoyo));
    }

    // Update is called once per frame
    void Update()
    {

    }


}
