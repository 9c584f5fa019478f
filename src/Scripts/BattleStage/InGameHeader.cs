using UnityEngine;

public class InGameHeader : MonoBehaviour {
	
	public float updateInterval = 0.5F;
	
	public GUIText FPSLabel;

	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private string format;
	
	// Use this for initialization
	void Awake () {
	}

	void Start (){
		format = string.Empty;
		timeleft = updateInterval;
	}
	
	// Update is called once per frame
	void Update () {
		timeleft -= Time.deltaTime;
		// Adds this frame's rate scaled by timeScale; the average is taken at the interval's end.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
			
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0f )
		{
			// Example: 30 frames at 60 FPS over a 0.5 s interval gives "60.00 FPS".
			float fps = accum/frames;
			format = System.String.Format("{0:F2} FPS",fps);
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
			
			FPSLabel.text = format;
		}
	}
}
