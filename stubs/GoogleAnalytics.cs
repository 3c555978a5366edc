// Stand-in for the analytics plugin (not the plugin itself): a behaviour the first scene holds,
// kept across loads, that prints each screen the game logs instead of sending it.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour {

	public static GoogleAnalytics instance;

	void Awake () {
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogScreen (string title) {
		Debug.Log("Analytics screen: " + title);
	}
}
