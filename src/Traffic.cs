/*
 * Drives a vehicle forward at a constant speed, steering it toward the current child of the
 * waypoint parent and spinning all four wheels to match. Entering a trigger tagged way advances
 * the index and hides that waypoint. After the last waypoint the index wraps to 0 and the first
 * waypoint is shown again. All waypoints are re-enabled three seconds later.
 */
using UnityEngine;

public class Traffic : MonoBehaviour {
	
	public float speed;
	public Transform waypoints; 
	public int i;
	public float wheel_rotation_speed;
	public Transform[] wheels; // front left, front right, rear left, rear right
	private float rotation_speed=1500;
	
	bool flag;
	
	static int count = 0;

	// Use this for initialization
	void Start () {
		Debug.Log ("waypoints childs count Traffic "+waypoints.childCount);
		i=0;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.Translate(Vector3.forward*Time.deltaTime*speed);
		
		
		float step = 2 *Time.deltaTime;
		
		Vector3 targetDir = waypoints.GetChild(i).position - transform.position;
		// Turns at most 2 radians per second, so the heading bends gradually instead of snapping
		// onto the target.
		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 100);
		
		transform.rotation = Quaternion.LookRotation(newDir);
		
		//tire rotation
		wheels[0].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0,0);
		wheels[1].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0,0);
		wheels[2].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0,0);
		wheels[3].transform.Rotate(speed*wheel_rotation_speed*Time.deltaTime,0,0);
	}
	
	void OnTriggerEnter(Collider col)
	{
		
		if(col.gameObject.tag == "way")
		{
			i++;
			Debug.Log("traffic "+i);
			col.gameObject.SetActive(false);
			if(waypoints.childCount==i)
			{
				i=0;
				waypoints.GetChild(0).gameObject.SetActive(true);
				
				Invoke ("active",3f);
				
			}
		}
	}
	void active()
	{
		foreach (Transform t in waypoints.GetComponentInChildren<Transform>()) {
			t.gameObject.SetActive(true);
		}
	}
}
