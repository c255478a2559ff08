/*
 * Each physics step, zeroes the object's local Y rotation and keeps its local X and Z angles.
 */
using UnityEngine;

public class SetPosX : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
		transform.localEulerAngles=new Vector3(transform.localEulerAngles.x, 0, transform.localEulerAngles.z);
	}
}
