using UnityEngine;

public class BBFps : MonoBehaviour
{
	public string version = "x";
	public float updateInterval = 0.5f;
	public TextMesh textMesh;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float currentFPS = 60;
	
	// Use this for initialization
	void Start()
	{
		if( textMesh == null )
		{
			print( "FramesPerSecond needs a GUIText component!" );
		}
		timeleft = updateInterval;  
	}
	// Update is called once per frame
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Summing timeScale / deltaTime each frame adds up instantaneous FPS, not a frame count.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0f )
		{
			// display two fractional digits (f2 format)
			currentFPS = accum / frames;
			textMesh.text = version + ":" + currentFPS.ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
