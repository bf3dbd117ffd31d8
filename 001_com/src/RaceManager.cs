/*
 * Drives the two-player race HUD each frame. It fades the wrong-way warnings, ranks both tracked
 * cars against every car, and updates lap, lap time, total time and position graphics until each
 * car finishes. Only cars[0] and cars[1] get HUD elements; any others only count toward ranking.
 */
using UnityEngine;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;



public class RaceManager : MonoBehaviour {

	public Path path;

	public Car[] cars;
	public GUIText[] text1;
	public GUIText[] text2;
	public GUITexture position1;
	public GUITexture position2;
	public GUITexture lastLapTexture1;
	public GUITexture lastLapTexture2;
	public GUITexture finishTexture1;
	public GUITexture finishTexture2;

	public GUITexture wrongWay;
	public GUITexture wrongWay2;

	public Texture[] textures;

	int lastPos1;
	int lastPos2;

	bool lastLap1;
	bool lastLap2;

	bool finished1;
	bool finished2;
	// Use this for initialization
	void Start () {
		ByteTween.Add (position1.transform, "position", new Vector3 (0.5f, 1f, 0), 1, 5, CubicEase.Out);
		ByteTween.Add (position2.transform, "position", new Vector3 (0.5f, 1f, 0), 1, 5, CubicEase.Out);
	}
	
	// Update is called once per frame
	void Update () {

		// Lerping by deltaTime*2 eases the alpha toward 1 or 0 a little each frame instead of
		// snapping.
		if (cars [0].wrongWay) {
						wrongWay.color = Color.Lerp (wrongWay.color, new Color (0.5f, 0.5f, 0.5f, 1f), Time.deltaTime * 2);
				} else {
						wrongWay.color = Color.Lerp (wrongWay.color, new Color (0.5f, 0.5f, 0.5f, 0f), Time.deltaTime * 2);

				}

		if (cars [1].wrongWay) {
						wrongWay2.color = Color.Lerp (wrongWay2.color, new Color (0.5f, 0.5f, 0.5f, 1f), Time.deltaTime * 2);
				} else {
						wrongWay2.color = Color.Lerp (wrongWay2.color, new Color (0.5f, 0.5f, 0.5f, 0f), Time.deltaTime * 2);
				}

		int pos1 = 1;
		int pos2 = 1;
		// Score is totalDistance plus lap*1000, and place is one plus the number of other cars
		// scoring strictly higher, so ties share a place. Car 0 at lap 2 with distance 300 scores
		// 2300 and ranks second behind a car scoring 2500. Laps dominate only while totalDistance
		// differences stay below 1000.
		for(int i=0; i< cars.Length; i++){
			
			if(cars[1].totalDistance+cars[1].lap*1000f < cars[i].totalDistance+cars[i].lap*1000f && i != 1 )
				pos2++;
			
			if(cars[0].totalDistance+cars[0].lap*1000f < cars[i].totalDistance+cars[i].lap*1000f && i != 0 )
				pos1++;
			
		}
		
		if(!cars[0].gameFinished){
			text1[0].text = ""+cars[0].maxLap+"/"+cars[0].nLaps;
			// timeOfLaps is indexed by maxLap and summed over 0..nLaps inclusive, so it needs
			// nLaps+1 entries.
			text1[1].text = ""+NumberToTime(cars[0].timeOfLaps[cars[0].maxLap]);
			
			float totalTime = 0;			
			for(int i=0; i<=cars[0].nLaps; i++){
				totalTime+=cars[0].timeOfLaps[i];
			}
			text1[2].text = ""+NumberToTime(totalTime);


			// Place can reach cars.Length, so textures needs one entry per car.
			position1.texture = textures[pos1-1];
			
			// lastPos starts at 0, so the badge also pops on the first frame.
			if(lastPos1 != pos1){
				// Swells the badge to the large inset and then back. The second call passes 0.15
				// where the first passes 0, which staggers them.
				ByteTween.Add(position1,"pixelInset", new Rect(-37, -120, 150, 120), 0.15f,0, CubicEase.Out);
				ByteTween.Add(position1,"pixelInset", new Rect(-17, -83, 97, 65), 0.15f,0.15f, CubicEase.In);
			}
		}
		
		lastPos1 = pos1;
		
		// The flag stops the banner from restarting every frame while maxLap equals nLaps.
		if(cars[0].maxLap == cars[0].nLaps && !lastLap1){
			ByteTween.Add(lastLapTexture1,"color", new Color(0.5f,0.5f,0.5f,1f),0.7f,0, CubicEase.Out);
			ByteTween.Add(lastLapTexture1,"color", new Color(0.5f,0.5f,0.5f,0),0.7f,1.4f, CubicEase.Out);
			lastLap1 = true;
		}
		if(cars[1].maxLap == cars[1].nLaps && !lastLap2){
			ByteTween.Add(lastLapTexture2,"color", new Color(0.5f,0.5f,0.5f,1f),0.7f,0, CubicEase.Out);
			ByteTween.Add(lastLapTexture2,"color", new Color(0.5f,0.5f,0.5f,0),0.7f,1.4f, CubicEase.Out);
			lastLap2 = true;
		}
		
		if(cars[0].gameFinished && !finished1){
			ByteTween.Add(finishTexture1,"color", new Color(0.5f,0.5f,0.5f,1f),0.7f,0, CubicEase.Out);
			ByteTween.Add(finishTexture1,"color", new Color(0.5f,0.5f,0.5f,0),0.7f,1.4f, CubicEase.Out);
			finished1 = true;
		}
		if(cars[1].gameFinished && !finished2){
			ByteTween.Add(finishTexture2,"color", new Color(0.5f,0.5f,0.5f,1f),0.7f,0, CubicEase.Out);
			ByteTween.Add(finishTexture2,"color", new Color(0.5f,0.5f,0.5f,0),0.7f,1.4f, CubicEase.Out);
			finished2 = true;
		}
		
		if(!cars[1].gameFinished){
			text2[0].text = ""+cars[1].maxLap+"/"+cars[1].nLaps;
			text2[1].text = ""+NumberToTime(cars[1].timeOfLaps[cars[1].maxLap]);
			
			float totalTime2 = 0;
			for(int i=0; i<=cars[1].nLaps; i++){
				totalTime2+=cars[1].timeOfLaps[i];
			}
			text2[2].text = ""+NumberToTime(totalTime2);
			

			position2.texture = textures[pos2-1];
			
			if(lastPos2 != pos2){
				ByteTween.Add(position2,"pixelInset", new Rect(-37, -120, 150, 120), 0.15f,0, CubicEase.Out);
				ByteTween.Add(position2,"pixelInset", new Rect(-17, -83, 97, 65), 0.15f,0.15f, CubicEase.In);
			}
		}

		lastPos2 = pos2;
		
	}
	
	
	
	/// <summary>
	/// Formats as minutes:seconds:hundredths; 75.678 gives "1:15:67".
	/// </summary>
	string NumberToTime(double p_seconds) {
		// The cast binds before the division, so minutes come from whole seconds. Fractions are
		// truncated to hundredths, not rounded: 125.5 gives 2:05:50.
		int l_minutes = (int)p_seconds/60;
		int l_seconds = (int)p_seconds%60;
		string l_secs = ""+l_seconds;
		// Add leading zero if needed for seconds
		l_secs = l_secs.Length==1?"0"+l_secs:l_secs;
		string ml = ""+((int)(System.Math.Truncate((p_seconds-System.Math.Truncate(p_seconds))*1000)));
		// Padding to three digits first keeps small fractions in place: 7 thousandths becomes 007
		// and then 00.
		if(ml.Length<3){
			ml = ml.PadLeft(3,'0');
		}
		if(ml.Length >2){
			ml = ""+ml.Substring(0,2);
		}
		return l_minutes+":"+l_secs+":"+ml;
	}

	string GetPlaceName(int place){

			// Only places 1 to 3 get their own suffix; every other place, 21 included, gets TH.
			switch (place) {
			case 1:
				return "ST";
			case 2:
				return "ND";
			case 3:
				return "RD";
			default:
				return "TH";
			}
	}
	
}
