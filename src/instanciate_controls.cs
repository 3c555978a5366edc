using UnityEngine;

public class instanciate_controls : MonoBehaviour {
	public GameObject accelerometer_controls;
	
	// Use this for initialization
	void Awake () {
	
		// Spawns the control prefab once per scene load, before any Start runs.
		Instantiate(accelerometer_controls);
	}

}
