/*
 * Drives a physics bike from input: FixedUpdate spins or halts the wheels, leans the body through
 * spring joints and torque, and launches a delayed jump, while Update only records the jump press.
 * The middlespine joints are used by index: the first two set the lean, and the third stiffens
 * before a jump and relaxes when it fires.
 */
using UnityEngine;

public class bike_engine : MonoBehaviour
{
	public GameObject bike;
	public GameObject rearwheel;
	public GameObject frontwheel;
	public GameObject middlespine;
	public GameObject exhaust_smoke;
	public GameObject jumpraycast;
	public GameObject rearlight;
	private float nextjump=0.0f;
	public bool makejumpsound=false;
	private bool jumppressed=false;


	public float max_rpm=50f;
	public float torque=1000f;
	public float leanforward=10f;
	public float leanback=10f;
	public float jumpforce=200f;
	public float jumpinterval=1f;

	private SpringJoint[] springjoint;
	private Light brakelight;

	void Awake () 
{
	springjoint=middlespine.GetComponents<SpringJoint>();
	brakelight= rearlight.GetComponent<Light>();
}

void Start () 
{
		// Caps wheel spin at max_rpm and the body's own spin at 4 rad/s.
		rearwheel.rigidbody.maxAngularVelocity = frontwheel.rigidbody.maxAngularVelocity = max_rpm;
		bike.rigidbody.maxAngularVelocity=4;
}

void Update ()
{
		// A press is kept until the next physics step reads it, so none is missed or read twice.
		if(Input.GetButtonDown("Jump")) jumppressed=true;
}

void FixedUpdate () 
{

			brakelight.intensity=0.8f;

		if(Input.GetAxis("Horizontal")>0){
			rearwheel.rigidbody.AddTorque(Vector3.back*torque*Time.deltaTime*1000);
		}
		else if(Input.GetAxis("Horizontal")<0){
			brakelight.intensity=3.0f;
			// Braking zeroes both wheels' spin outright rather than applying a counter torque.
			rearwheel.rigidbody.angularVelocity=Vector3.zero;
			frontwheel.rigidbody.angularVelocity=Vector3.zero;
		}

		if(Input.GetAxis("Horizontal2")==0){
			leanmid();
		}
		else if(Input.GetAxis("Horizontal2")>0){
			leanright();
		}
		else if(Input.GetAxis("Horizontal2")<0){
			leanleft();
		}
		Debug.DrawRay(jumpraycast.transform.position,-jumpraycast.transform.up);
		// Jumps only when a ray of one unit below jumpraycast hits something and jumpinterval has
		// passed since the last jump.
		if( jumppressed && Physics.Raycast(jumpraycast.transform.position,-jumpraycast.transform.up,1.0f) && Time.time>nextjump){
				springjoint[2].spring=500;
			Invoke("jump",0.15f);
			nextjump = Time.time + jumpinterval;
			}
		// Cleared every step, so a press made in the air isn't kept for landing.
		jumppressed=false;

		// Smoke rate follows rear wheel spin, held between 10 and 50.
		exhaust_smoke.particleSystem.emissionRate= Mathf.Clamp(rearwheel.rigidbody.angularVelocity.magnitude,10f,50f);


	
}
	void leanmid(){
		springjoint[0].spring=200;
		springjoint[1].spring=300;
	}
	
	
	void leanright(){
		springjoint[0].spring=0;
		springjoint[1].spring=300;
		bike.rigidbody.AddTorque(Vector3.back*leanforward*Time.deltaTime*1000);
	}
	
	void leanleft(){
		springjoint[0].spring=200;
		springjoint[1].spring=0;

		bike.rigidbody.AddTorque(Vector3.forward*leanback*Time.deltaTime*1000);
	}
	void jump(){

		rearwheel.rigidbody.AddForce(Vector3.up*jumpforce,ForceMode.Impulse);
		frontwheel.rigidbody.AddForce(Vector3.up*jumpforce,ForceMode.Impulse);
		springjoint[2].spring=0;
		makejumpsound=true;
	}
}
