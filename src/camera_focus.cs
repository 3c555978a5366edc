using UnityEngine;

public class camera_focus : MonoBehaviour {
	
	public Transform FocusTarget;				// lookat object
	public GameObject target;					// game object to follow
	public Vector3 offsetpos;					// offset vector3 of target
	
	float damping;								// attenuation value
	int cam_mode;								// cam mode
	
	void Awake() {
		cam_mode = PlayerPrefs.GetInt("camera_mode", 0);
	}
	
	void Start () {
		if(cam_mode == 0) {
			damping = 7f;
		}
		if(cam_mode == 1) {
			damping = 1f;
		}
	}
	
	void FixedUpdate () {
		// Camera backs off with speed, from z -10 at rest to -20 at 20 units per second or faster.
		offsetpos.z = -(10 + (Mathf.Clamp(target.rigidbody.velocity.magnitude/2, 0, 10)));		// zoom out when vel goes high
		Vector3 destpos = FocusTarget.transform.position + offsetpos;
		transform.position = Vector3.Lerp(transform.position, destpos, Time.deltaTime * damping);// set pos
		
		// Pitch tilts with vertical velocity and yaw with horizontal velocity, each clamped so
		// sharp motion cannot spin the camera.
		Quaternion destrot =  Quaternion.Euler(10 - (Mathf.Clamp(target.rigidbody.velocity.y,-20, 20)), Mathf.Clamp(target.rigidbody.velocity.x, -25, 25), 0);
		transform.rotation = Quaternion.Slerp(transform.rotation, destrot, Time.deltaTime * damping);	// set rotation
		
		// Mode 1 overrides the smoothed rotation and aims straight at the target.
		if(cam_mode == 1) {
			transform.LookAt(FocusTarget);
		}
	}
}
