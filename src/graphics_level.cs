/*
 * Keeps the chosen graphics level across scene loads and applies it to Unity's quality settings at
 * start. It applies it again whenever another script changes g_level, and logs each choice to
 * analytics.
 */
using UnityEngine;

public class graphics_level : MonoBehaviour {
	
	public int g_level;
	public int oldval = 1;
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start () {
		// Defaults to 1 (medium) when no level has been saved.
		g_level = PlayerPrefs.GetInt("graphics_level",1);
		gfxsetting();
		oldval = g_level;
	}
	
	// Update is called once per frame
	void Update () {
		if(g_level!=oldval){
			gfxsetting();
			oldval = g_level;
		}
	}
	/// <summary>
	/// Levels 0 to 4 map to quality levels 1, 2, 3, 4 and 4; any other value changes nothing and
	/// logs nothing.
	/// </summary>
	void gfxsetting(){
		if(g_level==0){
			QualitySettings.SetQualityLevel(1);
			if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Graphics - Low");
		}
		if(g_level==1){
			QualitySettings.SetQualityLevel(2);
			if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Graphics - Medium");
		}
		
		if(g_level==2){
			QualitySettings.SetQualityLevel(3);
			if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Graphics - High");
		}
		if(g_level==3){
			QualitySettings.SetQualityLevel(4);
			if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Graphics - Extra High");
		}
		if(g_level==4){
			QualitySettings.SetQualityLevel(4);
			if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Graphics - Ultra");
		}
	}
}
