/*
 * Positions a slider above a zombie's head, facing the game camera, and animates it from currVal
 * toward the value given to Show. It fades out over its last second and destroys itself when time
 * runs out or the zombie is gone.
 */
using UnityEngine;

public class ZombieDamageBar : MonoBehaviour {
	private Zombie z;
	private float howLongShow = -1;
	private float startShow = -1;

	private float targVal = 1;
	private float currVal = 1;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if( !Director.instance || !Director.instance.GetGameCamera() ){
			return;
		}

		// Unity's == reports destroyed objects as null, so a killed zombie removes the bar.
		if((z == null && startShow > 0)){
			Debug.Log("Destroying 1");
			Destroy( this.gameObject );
			return;
		}
		else if( startShow > 0 && Time.time - startShow > howLongShow ){
			Debug.Log("Destroying 2");
			Destroy(this.gameObject);
			return;
		}
		else{
			this.transform.position = z.headColl.transform.position + new Vector3(0,0.5f,0.3f);
			this.transform.LookAt(Director.instance.GetGameCamera().transform);
			this.transform.Rotate(0,180,0);
			this.GetComponent<UISlider>().value = Mathf.Lerp(currVal, targVal, ( Time.time - startShow )/1.3f );
			
			if( startShow > 0 && Time.time - startShow > howLongShow - 1.0f ){
				float elapsed = Time.time - startShow;
				// Alpha runs from 1 down to 0 over the final second. For example, with howLong 10,
				// elapsed 9.5 gives InverseLerp(10, 9, 9.5) = 0.5.
				float desiredAlphaValue =  Mathf.InverseLerp(howLongShow, howLongShow - 1.0f, elapsed);
				UISprite[] bars = this.GetComponentsInChildren<UISprite>();
				foreach(UISprite bar in bars){
					bar.alpha = desiredAlphaValue;
				}
			}
			
		}
		
	}
	
	public void Show(Zombie zom, float val,  float howLong = 10.0f){
		if(zom.GetDamageBar() != null){
			Destroy(zom.GetDamageBar().gameObject);
		}
		this.startShow = Time.time;
		targVal = val;
		this.GetComponent<UISlider>().value = currVal;
		z = zom;
		howLongShow = howLong;
	}
}
