/*
 * Gives this terrain's collider the chosen physic material at start.
 */
using UnityEngine;

public class assign_physics : MonoBehaviour {

public PhysicMaterial physicsmaterial;
private Terrain terrain;


void Awake () {
	
	terrain=GetComponent<Terrain>();
}	


void Start () {
	

	terrain.terrainData.physicMaterial=physicsmaterial;
		


	}


}
