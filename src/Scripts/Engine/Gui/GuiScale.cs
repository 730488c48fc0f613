/*
 * Turns the screen size into a uniform GUI scale on each Gui resize event; Scale() applies it to
 * GUI.matrix only after the first resize has run.
 */
using UnityEngine;

public class GuiScale : MonoBehaviour
{
	
	public static float width = 0;
	public static float height;
	
	public static Matrix4x4 matrix;
	
	public static bool scale;
	
	void Awake()
	{		
		Gui.ResizeEvent += OnResize;
	}

	public void OnResize()
	{
		float rate = 850;
		
		if(Screen.height < 500 && Screen.width < 500) rate = 700;
		if(Screen.height < 500 && Screen.width < 300) rate = 900;
		
		if(Screen.width > 1000 && Screen.height > 500) rate = 1024; // Higher quality for PC
		
		float targetWidth = rate;
		float targetHeight = rate;
		
		Vector2 ratio = new Vector2(Screen.width/targetWidth, Screen.width/targetHeight);
		
		matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity,new Vector3(ratio.x, ratio.y, 1));
		
		// Width always works out to rate: at 1280x720, rate is 1024 and ratio is 1.25, so width is
		// 1280+1024*(1-1.25)=1024 and height is 720/1.25=576.
		width = Screen.width + (targetWidth * (1 - ratio.x));
		height = Screen.height/ratio.y;
		
		scale = true;
	}
	
	public static void Scale()
	{
		if(scale)
		{
			GUI.matrix = matrix;
		}
	}
}
