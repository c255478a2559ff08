/*
 * Each frame places the playerDot marker above this object at height 1100. For truck1 it also
 * tilts the marker 90 degrees on X and sets its yaw to the object's yaw minus 90.
 */
using UnityEngine;

public class stickwith : MonoBehaviour {

	Transform stick;

	Transform stickmap;

	bool once=true;
	
	// Use this for initialization
	void Start () {
			stick= GameObject.Find("playerDot").transform;
	}
	
	void LateUpdate () {

		stick.position=new Vector3(transform.position.x,1100f,transform.position.z);
		
		if(transform.tag=="truck1")
		{
			stick.eulerAngles=new Vector3(90f,transform.eulerAngles.y-90f,0f);
		}
	}
}
