using UnityEngine;

public class timeScaleManager : MonoBehaviour {

	private float accum;
	private int frames = 0;
	private float timeLeft;

	private float frameRate;
	private float lastRealtime;

	public float updateInterval = 0.5f;


	// Use this for initialization
	private void Start () {
		
		accum = 0;
		frames = 0;
		timeLeft  = updateInterval;
		lastRealtime = Time.realtimeSinceStartup;

	}

	// Update is called once per frame
	private void Update () {
		
		// Measured in real seconds: deltaTime is scaled by the timeScale set here.
		float delta = Time.realtimeSinceStartup - lastRealtime;
		lastRealtime = Time.realtimeSinceStartup;
		timeLeft -= delta;
		accum += delta;
		++frames;
		
		// Interval ended - compute the frame rate and start a new interval
		
		if( timeLeft <= 0.0f )
		{
			// Average frame rate over roughly updateInterval seconds.
			frameRate = frames / accum;
			timeLeft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		
		// Eases timeScale toward fps / 60, clamped to 0..1; 30 fps targets 0.5. frameRate is 0
		// until the first interval ends.
		Time.timeScale = Mathf.Lerp (Time.timeScale,Mathf.Clamp( frameRate ,0, 60)/60.0f	,delta);
		
	}
}
