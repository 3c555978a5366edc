/*
 * Emits tyre dirt while the wheel touches a collider tagged "floor", with the emission rate
 * following the wheel's spin speed.
 */
using UnityEngine;

public class tire_dirt : MonoBehaviour {
	
	public GameObject tyre_dirt;
	ParticleSystem dirt;
	public bool makedirt;
	void Awake () {
		dirt = tyre_dirt.GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		if(makedirt)
		{
			ismoving();
		}
		else if(makedirt != true)
		{
			isnotmoving();
		}

	}

	void OnCollisionStay(Collision flr)
	{
		if(flr.gameObject.tag == "floor")
		{makedirt = true;}
	}

	void OnCollisionExit()
	{
		// Any collision ending clears the flag, even one with a non-floor object; OnCollisionStay
		// sets it again while floor contact remains.
		makedirt = false;
	}

	void ismoving()
	{
		dirt.enableEmission = true;
		dirt.emissionRate = rigidbody.angularVelocity.magnitude;
	}
	
	void isnotmoving()
	{
		dirt.enableEmission = false;
	}
}
