using UnityEngine;

/// <summary>
/// Reads touch buttons or tilt each frame and drives the wheels, lean torque, suspension springs,
/// jump and brake light of the bike.
/// </summary>
public class bike_engine_touch : MonoBehaviour {

	public GUITexture gas;				// gui textures for control buttons
	public GUITexture brake;
	public GUITexture jump;
	public GUITexture jumpr;
	public GUITexture left;
	public GUITexture right;
	public GameObject bike;				// game objects of different wheels and pivot points
	public GameObject rearwheel;
	public GameObject frontwheel;
	public GameObject middlespine;
	public GameObject frontsuspension;
	public GameObject exhaust_smoke;
	public GameObject raycast;
	public GameObject rearlight;
	
	public int max_rpm = 75;										// limiting the rpm speed
	public int torque = 15;											// wheel rotation force for forward
	public int leanforward = 45;									// torque which lean forward
	public int leanback = 50;										// torque which lean backward
	
	public float smoothtorque;										// value for gradual increment
	public int jumpforce = 300;										// vertical force applied on bike
	public int downforce = 20;										// downward force applied when bike is moving
	
	float torqueramp;
	
	SpringJoint[] springjoint;										// components of different joint
	
	Light brakelight;												// brake light component
	
	ParticleSystem smoke;											// smoke particle
	
	optimize_buttons_multires obm;									// optimized buttons
	
	public string touch_or_tilt;									// control scheme selected
	public float tilt_sensitivity = 3f;								// sensitivity of tilt
	
	int pushjump;													// check for jump
	public float jumpinterval = 1f;									// interval of each jump
	
	float accelerometer;											// value for accelerometer
	float nextjump;													// for setting the jumpinterval
	public bool makejumpsound;										// for jump sound
	public bool leanmidflag;										// flag for centering the bike
	
	graphics_level gl;												// graphics level script
	public GameObject headlight;
	public GameObject taillight;
	public GameObject shadow;
	
	void Awake() {
		if(GameObject.Find("graphics level") != null) {
			gl = GameObject.Find("graphics level").GetComponent<graphics_level>();
		}
		gas = GameObject.Find("gas").guiTexture;
		brake = GameObject.Find("brake").guiTexture;
		jump = GameObject.Find("jump").guiTexture;
		jumpr = GameObject.Find("jumpr").guiTexture;
		left = GameObject.Find("left").guiTexture;
		right = GameObject.Find("right").guiTexture;
		obm = GameObject.Find("gui controller").GetComponent<optimize_buttons_multires>();
		springjoint = middlespine.GetComponents<SpringJoint>();
		brakelight = rearlight.GetComponent<Light>();
		smoke = exhaust_smoke.GetComponent<ParticleSystem>();
	}
	
	void Start () {
		bike.rigidbody.centerOfMass = new Vector3(0f, -0.8f, 0f);
		rearwheel.rigidbody.maxAngularVelocity = frontwheel.rigidbody.maxAngularVelocity = max_rpm;
		bike.rigidbody.maxAngularVelocity = tilt_sensitivity;
		touch_or_tilt = obm.control_scheme;
		
		if(GameObject.Find("graphics level") != null) {
			if(gl.g_level == 0) 
				lowgraphics();
			if(gl.g_level == 1)
				midgraphics();
			if(gl.g_level == 2)
				highgraphics();
		}
		else { highgraphics(); }
	}
	
	void Update () {
		Debug.DrawLine(bike.rigidbody.worldCenterOfMass,transform.position);

		// Lifts the wheel spin cap every frame so a coasting wheel is not clamped; it drops back
		// to max_rpm only while gas is held.
		rearwheel.rigidbody.maxAngularVelocity = frontwheel.rigidbody.maxAngularVelocity = 1000f;
		// Rear wheel may spin about Z only; braking below also freezes Z, so this line releases
		// the brake each frame.
		rearwheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezePositionZ;
		brakelight.intensity = 0.8f;
		// Smoke follows rear wheel spin but stays between 8 and 25 particles per second, e.g. spin
		// 3 gives 8, spin 40 gives 25.
		smoke.emissionRate = Mathf.Clamp(rearwheel.rigidbody.angularVelocity.magnitude, 8f, 25f);
		
		// All three joints missing means the rider has come apart, so controls stop; the array
		// needs at least three entries or indexing throws.
		if(springjoint[0] == null && springjoint[1] == null && springjoint[2] == null)
			return;

		// Assumed centred until a lean button is found held this frame; touch mode then restores
		// neutral springs.
		leanmidflag = true;
		
		foreach(Touch t in Input.touches) {
			if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) {
				// accelerate
				if(gas.HitTest(t.position)) {
					// Torque ramps up at 100 per second and is capped at torque, e.g. 15 is
					// reached after 0.15 s of holding gas.
					torqueramp += Time.deltaTime * 100;
					smoothtorque = Mathf.Clamp(torqueramp, 0, torque);
					rearwheel.rigidbody.maxAngularVelocity = frontwheel.rigidbody.maxAngularVelocity = max_rpm;
					rearwheel.rigidbody.AddTorque(Vector3.back * smoothtorque * Time.deltaTime * 1000);
					
					// Downforce is added only when a ray 1 unit below the probe hits ground, so it
					// never pulls the bike down mid-air.
					if(Physics.Raycast(raycast.transform.position, -raycast.transform.up, 1f)) 
						bike.rigidbody.AddRelativeForce(Vector3.down * downforce * Time.deltaTime * 1000);
				}
			}
			// release acceleration
			if(t.phase == TouchPhase.Ended) {
				if(gas.HitTest(t.position)) {
					torqueramp = 0f;
				}
			}
			// brake
			if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) {
				if(brake.HitTest(t.position)) {
					brakelight.intensity = 3;
					rearwheel.rigidbody.angularVelocity = Vector3.zero;
					rearwheel.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ|RigidbodyConstraints.FreezePositionZ;
					frontwheel.rigidbody.angularVelocity = Vector3.zero;
				}
			}
			// pressing jump
			if((t.phase == TouchPhase.Stationary && jump.HitTest(t.position)) || (t.phase == TouchPhase.Stationary && jumpr.HitTest(t.position)))
				pushjump++;
			// releasing jump
			else if((t.phase == TouchPhase.Ended && jump.HitTest(t.position)) || (t.phase == TouchPhase.Ended && jumpr.HitTest(t.position)))
				pushjump = 0;
			// lean left
			if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) {
				if(left.HitTest(t.position)) {
					leanleft ();
					leanmidflag = false;
				}
			}
			// lean right
			if(t.phase == TouchPhase.Stationary || t.phase == TouchPhase.Moved) {
				if(right.HitTest(t.position)) {
					leanright ();
					leanmidflag = false;
				}
			}
		}
		
		// jump
		if(pushjump == 1 && Time.time > nextjump) {
			// make suspension soft
			springjoint[2].spring = 500;
			bike.rigidbody.AddForce(Vector3.down * jumpforce/4, ForceMode.Impulse);
			Invoke ("jumprider", 0.15f);
			// Moving past 1 keeps the same hold from firing again.
			pushjump ++;
			nextjump = Time.time + jumpinterval;
		}
		
		if(touch_or_tilt == "tilt") {
			// Tilt x is clamped to ±0.4 then scaled to ±1, so 0.2 gives 0.5; values within ±0.05
			// count as level.
			accelerometer = Mathf.Clamp (Input.acceleration.x, -0.4f, 0.4f) * 2.5f;	// clamping accelerometer
			// Spin cap for leaning grows with tilt, floored at 2 and capped at tilt_sensitivity,
			// e.g. 0.5 tilt with sensitivity 3 gives 2.
			bike.rigidbody.maxAngularVelocity = Mathf.Clamp (Mathf.Abs(accelerometer) * tilt_sensitivity, 2f, tilt_sensitivity); 
			// lean forward when phone is tilted to right
			if(accelerometer > 0.05f) {
				bike.rigidbody.AddTorque(Vector3.back* leanforward * Time.deltaTime * 1000 * accelerometer);
				leanrighttilt();
			}
			// lean backward when phone is tilted to left
			if(accelerometer < -0.05f) {
				// accelerometer is negative here, so the same back vector turns into a forward
				// torque.
				bike.rigidbody.AddTorque(Vector3.back * leanback * Time.deltaTime * 1000 * accelerometer);
				leanlefttilt();
			}
		}
		else {
			if(touch_or_tilt == "touch")
				if(leanmidflag) 
					leanmid ();
		}
	}
	/// <summary>
	/// Second half of the jump: lifts bike and front suspension, then resets the spring set to 500
	/// before the jump.
	/// </summary>
	void jumprider () {
		// apply vertical force on bike and make suspension normal
		bike.rigidbody.AddForce(Vector3.up * jumpforce, ForceMode.Impulse);
		frontsuspension.rigidbody.AddForce(Vector3.up * jumpforce / 4, ForceMode.Impulse);
		springjoint[2].spring = 0;
		makejumpsound = true;
	}
	// lean forward for tilt
	void leanrighttilt () {
		// Front spring weakens as tilt grows, e.g. tilt 0.5 gives 200-150 = 50, clamped to 0..200.
		springjoint[0].spring = 	Mathf.Clamp(200-accelerometer *300, 0, 200);
		springjoint[1].spring = 300;
	}
	// lean backward for tilt
	void leanlefttilt () {
		springjoint[0].spring = 200;
		// Tilt is negative here, e.g. -0.5 gives 300-225 = 75, clamped to 0..300.
		springjoint[1].spring =		Mathf.Clamp(300+accelerometer*450, 0, 300);
	}
	// center the bike
	void leanmid() {
		springjoint[0].spring = 200;
		springjoint[1].spring = 300;
	}
	// lean forward when tapped on right
	void leanright () {
		// Dropping one spring to 0 lets the body pitch that way while the torque pushes it.
		springjoint[0].spring = 0;
		springjoint[1].spring = 300;
		bike.rigidbody.AddTorque(Vector3.back * leanforward * Time.deltaTime * 1000);
	}
	// lean backward when tapped on left
	void leanleft () {
		springjoint[0].spring = 200;
		springjoint[1].spring = 0;
		bike.rigidbody.AddTorque(Vector3.forward * leanback * Time.deltaTime * 1000);
	}
	void lowgraphics() {
		headlight.SetActive(false);
		taillight.SetActive(false);
		shadow.SetActive(false);
	}
	void midgraphics() {
		headlight.SetActive(true);
		taillight.SetActive(false);
		shadow.SetActive(true);
	}
	void highgraphics() {
		headlight.SetActive(true);
		taillight.SetActive(true);
		shadow.SetActive(true);
	}
}
