using UnityEngine;

public class no_of_crashes : MonoBehaviour {
	private int crashes;
	private TextMesh no_mesh;
	private player_level_stats pls;
	
	void Awake()
	{
		pls = GameObject.FindGameObjectWithTag("stats").GetComponent<player_level_stats>();
		no_mesh = GetComponent<TextMesh>();
	}
	
	// Use this for initialization
	void Start () {
		transform.position = transform.parent.parent.camera.ViewportToWorldPoint(new Vector3(0.915f, 0.9125f,10f));
	}
	
	// Update is called once per frame
	void Update () {
		// The display only rises with the respawn count and never counts down.
		if(pls.no_of_respawns > 0 && crashes < pls.no_of_respawns){
		crashes = pls.no_of_respawns;
		//display the number of crashes
		no_mesh.text = crashes.ToString("00");
		}
		// Hides the counter until the first respawn is recorded.
		if(crashes <1){
			no_mesh.text = string.Empty;	
		}
	}
}
