/*
 * When a truck1 collider enters while UITriger.once1 is set, plays the doorstart animation,
 * disables the colliders on its first two children and clears the flag, so later entries do
 * nothing until the flag is set again.
 */
using UnityEngine;

public class colliderdooropen : MonoBehaviour {

	GameObject doorstartopen;

	// Use this for initialization
	void Start () {
		doorstartopen = GameObject.Find ("doorstart");
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter(Collider other)
	{	
		if (UITriger.once1 && other.collider.tag == "truck1") {

			doorstartopen.transform.animation.Play();
			doorstartopen.transform.GetChild(0).collider.enabled=false;
			doorstartopen.transform.GetChild(1).collider.enabled=false;

			UITriger.once1=false;
			
		}
		
	}
}
