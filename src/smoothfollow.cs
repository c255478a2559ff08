using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class smoothfollow: MonoBehaviour {
	
	// The target we are following
	public Transform target;

	GameObject Trucks;
	
	// The distance in the x-z plane to the target
	public float distance = 10.0f;
	// the height we want the camera to be above the target
	public float height = 5.0f;
	/// <summary>
	/// Each damping value times deltaTime is the lerp fraction, so 2 at 60 fps closes about 3% of
	/// the gap per frame.
	/// </summary>
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	

	/// <summary>
	/// The child index comes from the saved selectedTruck and defaults to 0 when unset; it must be
	/// below the Truck object's child count.
	/// </summary>
	void Awake () {
		Trucks=GameObject.FindGameObjectWithTag("Truck");
		Trucks.gameObject.transform.GetChild(PlayerPrefs.GetInt("selectedTruck")).gameObject.SetActive(true);
		target= GameObject.FindGameObjectWithTag("CameraTarget").transform;
	}

/// <summary>
/// LateUpdate reads the target after it has moved this frame.
/// </summary>
void LateUpdate () {
		// Early out if we don't have a target
		if (!target)
			return;
		
		// Calculate the current rotation angles
		var wantedRotationAngle = target.eulerAngles.y;
		var wantedHeight = target.position.y + height;

		var currentRotationAngle = transform.eulerAngles.y;
		var currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// The offset uses the damped angle, so the camera swings behind gradually; distance 10 at
		// angle 90 puts it 10 units along -x.
		transform.position -= currentRotation * Vector3.forward * distance;
		
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
		
		// Always look at the target
		transform.LookAt(target);
			
	
	}
}
