/*
 * Sizes a locked-level message panel to the screen and fills its text from the level name it was
 * given. When the return button is touched, it flies the panel out and then deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class popup : MonoBehaviour 
{
	public GameObject popup_bk;
	public GameObject return_button;
	
	public GameObject text_info;
	
	public string level_no;
	
	void Start()
	{
		float screenx= Screen.width * 0.8f;
		float screeny= Screen.height * 0.5f;
		
		// The panel is 80% of the screen width by 50% of its height, centred on the object's
		// position by the negative half offsets.
		popup_bk.guiTexture.pixelInset= new Rect(-screenx/2, -screeny/2, screenx, screeny);
		return_button.guiTexture.pixelInset= new Rect(screenx/2.5f, -screeny/1.5f, screenx/6, screenx/6);
		
		text_info.guiText.fontSize= (int)screenx/18;
	}
	
	void OnEnable()
	{
		// OnEnable runs on each activation, after select_level has stored level_no.
		text_popup();
	}
	
	void Update()
	{
		// A new coroutine starts every frame; it only waits when a touch begins on the return
		// button, and deactivates the panel once the flyout clip has played.
		StartCoroutine(return_popup());
	}
	
	IEnumerator return_popup()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase==TouchPhase.Began && return_button.guiTexture.HitTest(touch.position))
			{
				animation.Play("popup flyout");
				yield return new WaitForSeconds(animation["popup flyout"].clip.length);
				gameObject.SetActive(false);
			}
		}
	}
	
	void text_popup()
	{
		// Strips every non-digit and subtracts one, so level_no "level7" names level 6 as the one
		// needing three stars; a name with no digits makes int.Parse throw.
		int level= int.Parse(Regex.Replace(level_no, "[^0-9]", string.Empty)) -1;
		text_info.guiText.text= "Get atleast 3 Stars in Level " + level + "\n to unlock this level";
	}
}
