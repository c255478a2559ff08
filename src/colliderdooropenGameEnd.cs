using UnityEngine;

public class colliderdooropenGameEnd : MonoBehaviour {

	GameObject doorendopen;
	
	// Use this for initialization
	void Start () {
		doorendopen = GameObject.Find ("doorend");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnTriggerEnter(Collider other)
	{			
		// There is no once-flag here, so every truck1 entry replays the end door animation.
		if (other.collider.tag == "truck1") {
			
			doorendopen.transform.animation.Play();
			
		}
		
	}
}
