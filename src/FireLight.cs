/*
 * Flickers a light and jitters it around one unit above its parent with Perlin noise while
 * burning; Extinguish stops both and disables the light.
 */
using UnityEngine;

public class FireLight : MonoBehaviour 
{
	bool burning = true;
	float rnd;
	
	void Start () 
	{
		// Random offset so separate fires sample different noise and don't flicker in step.
		rnd = Random.value * 100;
	}
	
	void Update () 
	{
		if (burning)
		{
			light.intensity = 2 * (Mathf.PerlinNoise(rnd + Time.time, rnd + 1 + Time.time * 1));
			float px = Mathf.PerlinNoise(rnd + Time.time * 2, rnd + 1 + Time.time * 2) - 0.5f;
			float py = Mathf.PerlinNoise(rnd + 2 + Time.time * 2, rnd + 3 + Time.time * 2) - 0.5f;
			float pz = Mathf.PerlinNoise(rnd + 4 + Time.time * 2, rnd + 5 + Time.time * 2) - 0.5f;
			transform.localPosition = Vector3.up + new Vector3(px, py, pz) * 1;
		}
	}
	
	public void Extinguish ()
	{
		burning = false;
		light.enabled = false;
	}
}
