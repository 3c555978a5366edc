/*
 * Popup asking for touch or tilt controls. When either option is touched, it saves the choice to
 * PlayerPrefs at once, shows the loading screen stretched over the display and logs the choice. It
 * then loads the level1 scene, re-enables the level-select menu, hides itself and releases the
 * touch.
 */
using UnityEngine;

public class touch_or_tilt : MonoBehaviour {

	public GameObject touch_type; public GameObject tilt_type; public GameObject levelselect_menu; public GameObject loadingScreen;	ontouchdown otd;

	void Awake () {
		otd = Camera.main.GetComponent<ontouchdown>();
	}

	void OnEnable()
	{
		animation.Play("popup tiltortouch");
	}


	void Update () {
		if(otd.touched_object == tilt_type.name)
		{
			PlayerPrefs.SetString("control_type","tilt");
			// Saved here so the choice is written before level1 loads.
			PlayerPrefs.Save();
			loadingScreen.SetActive(true); loadingScreen.guiTexture.pixelInset = new Rect(-2f,-2f,Screen.width+2,Screen.height+2);
			if(GoogleAnalytics.instance)
			{GoogleAnalytics.instance.LogScreen("Control - Tilt");}
			Application.LoadLevel("level1");levelselect_menu.SetActive(true); gameObject.SetActive(false);
			otd.touchcomplete();
		}
		if(otd.touched_object == touch_type.name)
		{
			PlayerPrefs.SetString("control_type","touch");
			PlayerPrefs.Save();
			loadingScreen.SetActive(true); loadingScreen.guiTexture.pixelInset = new Rect(-2f,-2f,Screen.width+2,Screen.height+2);
			if(GoogleAnalytics.instance)
			{GoogleAnalytics.instance.LogScreen("Control - Touch");}
			Application.LoadLevel("level1");levelselect_menu.SetActive(true); gameObject.SetActive(false);
			otd.touchcomplete();
		}
}
}
