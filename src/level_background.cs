using UnityEngine;

public class level_background : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Extends two pixels past the screen edges so no gap shows at the border.
		gameObject.guiTexture.pixelInset = new Rect(-2,-2,Screen.width+2,Screen.height+2);
		
	}
	

}
