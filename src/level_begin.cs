/*
 * Raises islevelbegin when the rider enters this trigger; nothing here clears it.
 */
using UnityEngine;

public class level_begin : MonoBehaviour {
	
	public bool islevelbegin;
	void OnTriggerEnter(Collider player)
	{
		if(player.gameObject.tag == "rider"){
		    Debug.Log ("Rider is in ");
			islevelbegin = true;
		}
	}
}
