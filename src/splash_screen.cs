/*
 * Counts game launches, signs in to Google Play Games, and plays the splash animation before
 * loading the main menu scene.
 */
using UnityEngine;

public class splash_screen : MonoBehaviour {

	public int gamelaunchcounter;
	int authenticated;

	void Start () {
		gamelaunchcounter  = PlayerPrefs.GetInt("game_launch_count",0);
		// The counter is incremented before it is stored and tested, so the first launch counts as
		// 1. While not authenticated, sign-in is prompted on launches 1, 11, 21 and so on.
		PlayerPrefs.SetInt("game_launch_count",gamelaunchcounter+=1);
		authenticated = PlayerPrefs.GetInt("authenticated",0);
		gameObject.guiTexture.pixelInset = new Rect(-2f,-2f,Screen.width+2,Screen.height+2);

		GooglePlayGames.PlayGamesPlatform.Activate();
		if(authenticated == 0)
		{
						if (gamelaunchcounter == 0 || gamelaunchcounter%10 == 1)
						{
								Social.localUser.Authenticate ((bool success) => {
										if (success) {
												PlayerPrefs.SetInt ("authenticated", 1);
										}
										else if (!success) {
												PlayerPrefs.SetInt ("authenticated", 0);
										}
								});
						}
				}
		// Once a sign-in has succeeded, every later launch authenticates without handling the
		// result.
		if(authenticated == 1)
		{
			Social.localUser.Authenticate ((bool success) => {
				
			});
		}

		}

	
	// Update is called once per frame
	void Update () {
		animation.Play();
		// The main menu loads after the splash clip's length has elapsed.
		Invoke("launchmainmenu",animation["splash"].clip.length);
	}

	void launchmainmenu ()
	{
		Application.LoadLevel("mainmenu");
	}
	}
