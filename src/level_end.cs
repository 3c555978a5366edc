/*
 * Raises both flags when the rider enters the finish trigger; neither flag is cleared here.
 */
using UnityEngine;

public class level_end : MonoBehaviour {
	
	public bool islevelend;
	public bool savestats;
	void OnTriggerEnter(Collider player)
	{
		if(player.gameObject.tag == "rider"){
		    Debug.Log ("Rider is out ");
			islevelend = true;
			savestats = true;
		}
	}
}
