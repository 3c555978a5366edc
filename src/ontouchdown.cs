using UnityEngine;

public class ontouchdown : MonoBehaviour {
	public string touched_object;
	public LayerMask guilayer;
	
	// Update is called once per frame
	void Update () {
			RaycastHit hit;
			hit = new RaycastHit();
		// Every touch that begins this frame is raycast; if several hit, the last one wins.
		for (int i = 0; i < Input.touchCount; i++)
	    {
			if(Input.GetTouch(i).phase.Equals(TouchPhase.Began)) 
			{
			    //Construct a ray from the current touch coordinates
				Ray ray = camera.ScreenPointToRay(Input.GetTouch(i).position);
				// Only GUI-layer objects within 50 units are hit, so world geometry can't block
				// menu taps.
				if(Physics.Raycast(ray,out hit,50,guilayer)){
					touched_object = hit.transform.gameObject.name;
					Debug.Log (touched_object);
				
				}
			}
		}
	}
	/// <summary>
	/// Passing false leaves the touched name set, so the same tap is seen again next frame; no
	/// argument clears it.
	/// </summary>
	public void touchcomplete(bool touchonce = true){
		if(touchonce){
			touched_object = null;
		}
	}
}
