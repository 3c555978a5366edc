/*
 * Runs the end-of-game screen: sizes its texts to the screen, plays the overlay's fade clip and
 * disables the overlay when the clip ends, and handles the main menu, review and back-key inputs.
 */
using UnityEngine;
using System.Collections;

public class last_level : MonoBehaviour {
	
	public GameObject mainmenu_button;
	public GameObject review_button;
	public GameObject fadeout;
	public string full_version;
	
	// Use this for initialization
	void Start () {	
		//resize the hudtextfonts
		GameObject.Find("full game features").guiText.fontSize = Screen.width / 20;
		// Font sizes follow screen width; at 1280 pixels wide the title is 64, the description 49
		// and the buttons 42, using integer division.
		GameObject.Find("description").guiText.fontSize = Screen.width / 26;
		mainmenu_button.transform.FindChild("main menu").guiText.fontSize = Screen.width / 30;
		review_button.transform.FindChild("review").guiText.fontSize = Screen.width/30;
		fadeout.animation.Play("fade out");
		Invoke("disablefadeout",fadeout.animation["fade out"].clip.length);
		
		if(GoogleAnalytics.instance)
			GoogleAnalytics.instance.LogScreen("Game Completed");
	}
	
	// Update is called once per frame
	void Update () {
		// A new coroutine starts every frame, and each one inspects only touches that began in
		// that frame, so a tap is acted on once.
		StartCoroutine(button_input());
	}
	
	void disablefadeout(){
		fadeout.SetActive(false);
	}
	
	
	IEnumerator button_input(){
		foreach (Touch touch in Input.touches) 
    	{
			if(touch.phase == TouchPhase.Began)
			{
				if(mainmenu_button.guiTexture.HitTest(touch.position))
				{
					mainmenu_button.animation.Play("mainmenu button");
					// The half-second wait lets the button animation show before the scene changes
					// or the link opens.
					yield return new WaitForSeconds (0.5f);
					Application.LoadLevel("mainmenu");
				}
				if(review_button.guiTexture.HitTest(touch.position))
				{
					review_button.animation.Play("mainmenu button");
					yield return new WaitForSeconds (0.5f);
					Application.OpenURL(full_version);
				}	
			}			
		} 
		if( Input.GetKeyUp( KeyCode.Escape ) ) 
    			{
				mainmenu_button.animation.Play("mainmenu button");
				yield return new WaitForSeconds (0.5f);
				Application.LoadLevel("mainmenu");
			}
		
		
	}
}
