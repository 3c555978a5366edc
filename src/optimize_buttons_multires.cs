/*
 * Lays out the on-screen driving buttons on a grid sized from the screen and a saved control size,
 * then plays press and release animations on them as touches begin and end over them. Awake reads
 * the stored size and scheme once, so the layout is fixed at load and does not follow later screen
 * changes. Gas and brake are always placed. The tilt scheme adds only jump, while the touch scheme
 * adds a second jump plus left and right buttons.
 */
using UnityEngine;

public class optimize_buttons_multires : MonoBehaviour 
{
	public GUITexture gas;
	public GUITexture brake;
	public GUITexture jump;
	public GUITexture jumpr;
	public GUITexture left;
	public GUITexture right;
	
	
	float screenx;
	float screeny;
	
	float gridx; 
	float gridy;
	
	public int no_of_x_grids;
	public int no_of_y_grids;
	
	float marginx; 
	float marginy;
	
	
	public string control_scheme;
	public int control_scale;
	
	
	void Awake()
	{		
		
		control_scale= PlayerPrefs.GetInt("control_size",0);
		
		// A saved size of 0 gives an 8 by 5 grid and 1 gives a coarser 6 by 4 grid with larger
		// cells; any other value leaves the grid counts as set in the inspector.
		if(control_scale==0)
		{
				no_of_x_grids= 8;
				no_of_y_grids= 5;
		}
	
		else if(control_scale==1)
		{
				no_of_x_grids= 6; 
				no_of_y_grids= 4;
		}
		
		
		
		control_scheme= PlayerPrefs.GetString("control_type","tilt");
	
		
		screenx= Screen.width;
		screeny= Screen.height;
		
		 // Each button fills one cell: on a 1280 by 800 screen at size 0 a cell is 160 by 160
		 // pixels and the margin is 40 by 25.
		 gridx= screenx/no_of_x_grids;
		 gridy= screeny/no_of_y_grids;
		
		marginx= screenx/32; 
		marginy= screeny/32;
		
		
			// Insets grow right and up, so gas sits one cell plus a margin in from the right edge
			// and brake one further cell plus a margin to its left.
			gas.pixelInset= new Rect(screenx-(marginx+gridx), marginy, gridx, gridy); 
			brake.pixelInset= new Rect(screenx-2*(marginx+gridx), marginy, gridx, gridy);
		
		if(control_scheme=="tilt")
			jump.pixelInset= new Rect(marginx, marginy, gridx, gridy);

		else if(control_scheme=="touch")
		{
			// The touch scheme raises both jump buttons one cell plus a margin above the bottom
			// row, leaving that row's left side to the left and right buttons.
			jumpr.pixelInset= new Rect(screenx-(marginx+gridx), gridy+2*marginy , gridx, gridy);
			jump.pixelInset= new Rect(marginx, gridy+2*marginy, gridx, gridy);	
			left.pixelInset= new Rect(marginx, marginy, gridx, gridy);
			right.pixelInset= new Rect(marginx*2+gridx, marginy, gridx, gridy);			
		}
	}
	
	
	void Update()
	{
		foreach(Touch touch in Input.touches)
		{
			// Every button gets its own down and up checks, so a touch that starts on one button
			// and ends on another plays down on the first and up on the second.
			if(touch.phase==TouchPhase.Began && gas.HitTest(touch.position))
				gas.gameObject.animation.Play("button down");
			
			if(touch.phase==TouchPhase.Ended && gas.HitTest(touch.position))
				gas.gameObject.animation.Play("button up");

			
			if(touch.phase==TouchPhase.Began && brake.HitTest(touch.position))
				brake.gameObject.animation.Play("button down");
			
			if(touch.phase==TouchPhase.Ended && brake.HitTest(touch.position))
				brake.gameObject.animation.Play("button up");


			if(touch.phase==TouchPhase.Began && jump.HitTest(touch.position))
				jump.gameObject.animation.Play("button down");
			
			if(touch.phase==TouchPhase.Ended && jump.HitTest(touch.position))
				jump.gameObject.animation.Play("button up");
			
			
			if(touch.phase==TouchPhase.Began && jumpr.HitTest(touch.position))
				jumpr.gameObject.animation.Play("button down");
			
			if(touch.phase==TouchPhase.Ended && jumpr.HitTest(touch.position))
				jumpr.gameObject.animation.Play("button up");
			
			
			if(touch.phase==TouchPhase.Began && left.HitTest(touch.position))
				left.gameObject.animation.Play("button down");
			
			if(touch.phase==TouchPhase.Ended && left.HitTest(touch.position))
				left.gameObject.animation.Play("button up");
			
			
			if(touch.phase==TouchPhase.Began && right.HitTest(touch.position))
				right.gameObject.animation.Play("button down");
			
			if(touch.phase==TouchPhase.Ended && right.HitTest(touch.position))
				right.gameObject.animation.Play("button up");			
		}
	}
}
