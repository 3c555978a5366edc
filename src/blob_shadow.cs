using UnityEngine;

/// <summary>
/// Keeps the blob shadow at a fixed offset from the bike, ignoring its rotation.
/// </summary>
public class blob_shadow : MonoBehaviour {

	public GameObject bike;				// reference for bike
	public Vector3 fixpos;				// set shadows position fixed to bike
	
	Vector3 bikepos;					// bike position

	void Update () {
		bikepos = bike.transform.position;
		transform.position = bikepos + fixpos;		// blob shadow position
	}
}
