/*
 * Reports the achievement as fully complete once the level has ended with at least three stars
 * grabbed.
 */
using UnityEngine;

public class achievements_handler : MonoBehaviour {

	public string achievement_id;
	private bool callonce=false;
	private level_end le;
	private player_level_stats pls;

	void Awake () {
		le= GameObject.Find("level_end").GetComponent<level_end>();
		pls = gameObject.GetComponent<player_level_stats>();
	}
	

	// Update is called once per frame
	void Update () {
		if (le.islevelend && !callonce && pls.stars_grabbed>=3) {
			Social.ReportProgress(achievement_id, 100.0, (bool success) => {
			});
			// Keeps later frames from reporting again.
			callonce=true;
		}
	}
}
