using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Water area: kills the rider on entry and gives any body inside a drag of 10.
/// </summary>
public class water_upthrust : MonoBehaviour {
	GameObject player; rider_death rd;
	Dictionary<Rigidbody, float> drags = new Dictionary<Rigidbody, float>();	// each body's drag before it came in
	
	void Update ()
	{
		// The rider is looked up until found, since it may appear after this object. Before that,
		// player is null and a trigger entry kills nobody.
		if(player == null)
			{player = GameObject.FindGameObjectWithTag("rider");
				if(player != null) rd = player.GetComponent<rider_death>();
			 }
	}

	void OnTriggerEnter(Collider col)
	{
		if(player != null && col.gameObject.name == player.name)
		{
			rd.kill();
		}

	}

	void OnTriggerStay(Collider col)
	{
		if (col.rigidbody!=null)
		{
			if(!drags.ContainsKey(col.rigidbody)) drags[col.rigidbody]= col.rigidbody.drag;
			col.rigidbody.drag=10f;
		}

	}

	void OnTriggerExit (Collider col)
	{
		// A body that leaves the water gets its own drag back.
		if (col.rigidbody!=null && drags.ContainsKey(col.rigidbody))
		{
			col.rigidbody.drag= drags[col.rigidbody];
			drags.Remove(col.rigidbody);
		}
		}




	}
