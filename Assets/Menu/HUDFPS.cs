using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	public float updateInterval = 0.5f;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	void Start()
	{
		timeleft = updateInterval;
		// Font scales with screen height: 1080 px gives size 54.
		transform.GetComponent<GUIText>().fontSize = Screen.height / 20;
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// This averages per-frame rates rather than frames over time. Frames of 0.01 s and 0.03 s
		// show 66.67, not 50.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			GetComponent<GUIText>().text = format;
			
			// Below 15 shows red, 15 to under 25 yellow, otherwise green.
			if(fps < 15)
				GetComponent<GUIText>().material.color = Color.red;
			else if(fps < 25)
				GetComponent<GUIText>().material.color = Color.yellow;
			else
				GetComponent<GUIText>().material.color = Color.green;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
