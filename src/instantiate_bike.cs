/*
 * Spawns the bike at this object's starting position, once on start and again on each checkpoint
 * respawn. It then points the camera at the new bike's body and counts the spawn.
 */
using UnityEngine;

public class instantiate_bike : MonoBehaviour {
	
	private GameObject level_stats;
	public Transform bike;
	public Vector3 spawnposition;
	private camera_focus cf;
	private Transform clone;
	private Transform followbike;
	private player_level_stats pls;
	
	public bool bombshow;
	
	void Awake()
	{
		level_stats = GameObject.FindGameObjectWithTag("stats");
		cf = Camera.main.GetComponent<camera_focus>();
		pls = level_stats.GetComponent<player_level_stats>();
	}
	
	void Start(){
		spawnposition = transform.position;
	
		clone_bike();
	}
	public void clone_bike()
	{
		clone = Instantiate(bike, spawnposition, Quaternion.Euler(0,180,0))as Transform;
		
		followbike = clone.FindChild("body");
		
		cf.FocusTarget = followbike;
		cf.target = followbike.gameObject;
		// The first spawn counts too, so the counter is already 1 before any crash.
		pls.no_of_respawns++;
		bombshow = true;
	}
	
	
}
