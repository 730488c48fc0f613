using UnityEngine;

public class GuiFPS : MonoBehaviour
{
	// Attach this to a GUIText to make a framerate display.
	public float updateInterval = 0.5f;
	public int lowFPS = 0;
	
	private float accum = 0;
	private int frames = 0;
	private float timeleft = 0;
	
	void Start()
	{
		if( !guiText )
		{
			Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		
		timeleft = updateInterval;  
	}
	
	// Update is called once per frame
	void Update() {
	
		timeleft -= Time.deltaTime;
		// Adds up the per-frame rate, scaled by timeScale. With timeScale 1 at a steady 60 frames
		// per second, each term is 60 and the average is 60.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2}",fps);
			guiText.text = format;
			
			// Below 10 shows red, 10 to 29.99 shows yellow, and 30 or more shows green.
			if(fps < 10) {
				guiText.material.color = Color.red;
			}
			else if(fps < 30) {
				guiText.material.color = Color.yellow;
			}
			else {
				guiText.material.color = Color.green;
			}
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}

	void OnGUI() {
		// Runs only in the editor. It draws lowFPS zero-size buttons on every OnGUI call, adding
		// GUI load.
		if(Application.isEditor && lowFPS > 0) {
			for(int i = 0; i < lowFPS; i++) {
				GUI.Button(new Rect(0, 0, 0, 0), "test");
			}
		}
	}
}
