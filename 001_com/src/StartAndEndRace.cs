/*
 * Runs one race from the start lights to the results. Each frame a timer picks the light texture,
 * sets the static startOK at the last signal, and copies the tweened sinaleiraStartY into the
 * light's height. Once the human players finish, it completes the other cars' lap times, ranks all
 * four cars, and writes points and times into GameManager. It then shows an end panel whose OK
 * handler clears the managers and loads the next scene, and films each finished player with the
 * nearer of two trackside cameras.
 */
using UnityEngine;
using System.Collections.Generic;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.events;
using com.branevia.manager;
using com.branevia.gui;
using System;
public class StartAndEndRace : MonoBehaviour{
	
	public GUITexture gt;
	public Texture2D[] sinais;
	public float timeToStart;
	public float sinaleiraStartY;
	public static bool startOK;
	public Camera mainCamera1;
	public Camera mainCamera2;
	public Transform camCollection;
	private Camera[] cameras1;
	private Camera[] cameras2;
	private int camID1;
	private int camID2;
	
	public Car [] carro;
	private bool oneTime;
	public static int pos;
	
	/// <summary>
	/// Finishing order: carPos[i] holds the 1-based car number in place i, filled once when the
	/// race ends.
	/// </summary>
	public static int[] carPos;
	
	public Level level;
	
	private void Start(){
		
		carPos = new int[4];
		
		pos = 0;
		
		// Both tweens drive the public field that LateUpdate copies into the light's y position
		// each frame.
		ByteTween.Add( this, "sinaleiraStartY", 0.8f, 1, 0,  LinearEase.Ease );
		ByteTween.Add( this, "sinaleiraStartY", 1.5f, 1, 4, LinearEase.Ease );
		
		startOK = false;
		
		// Child cameras are split evenly between the two players; with integer division an odd
		// child count leaves one out.
		cameras1 = new Camera[ camCollection.GetChildCount() / 2 ];
		cameras2 = new Camera[ camCollection.GetChildCount() / 2 ];
		
		camID1 = 0;
		camID2 = 0;
		
		for ( int i = 0; i < camCollection.GetChildCount() / 2 ; i ++ ){
			
			for ( int j = 0 ; j < camCollection.GetChildCount() ; j++){
				
				// For i = 0 this matches p1_camera01 or 1p_camera01, and an index with no matching
				// child stays null. Copying the main camera's rect and mask keeps the trackside
				// view in the same screen area.
				if (camCollection.GetChild(j).name == "p1_camera"+string.Format("{0:00}",i+1) || camCollection.GetChild(j).name == "1p_camera"+string.Format("{0:00}",i+1) ){
					cameras1[i] = camCollection.GetChild(j).GetComponent<Camera>();
					cameras1[i].rect = mainCamera1.rect;
					cameras1[i].cullingMask = mainCamera1.cullingMask;
				}
				
				if (camCollection.GetChild(j).name == "p2_camera"+string.Format("{0:00}",i+1) || camCollection.GetChild(j).name == "2p_camera"+string.Format("{0:00}",i+1) ){
					cameras2[i] = camCollection.GetChild(j).GetComponent<Camera>();
					cameras2[i].rect = mainCamera2.rect;
					cameras2[i].cullingMask = mainCamera2.cullingMask;
				}
			}
		}
		
		oneTime = true;
	}
	
	public static EndCorrida end;
	private void LateUpdate(){
		
		timeToStart += Time.deltaTime;
		
		// Example: at timeToStart 3.0 the third texture shows. From 4.5 on no branch runs, so the
		// fourth texture and startOK stay as they are.
		if (timeToStart < 1.5f ) {
			gt.texture = sinais[0];
		} else if (timeToStart < 2.5f ){
			gt.texture = sinais[1];
		} else if( timeToStart < 3.5f ){
			gt.texture = sinais[2];
		} else if( timeToStart < 4.5f ){
			gt.texture = sinais[3];
			startOK = true;
		}
		
		gt.transform.position = new Vector3(gt.transform.position.x, sinaleiraStartY,gt.transform.position.z);
		
		// && binds tighter than ||, so the lone player must finish in a one-player race, or both
		// players in a two-player race.
		if (carro[0].gameFinished && Level.N_PLAYERS == 1 || carro[0].gameFinished && carro[1].gameFinished && Level.N_PLAYERS == 2) {
			
			if (oneTime) {
				
				// Cars that have not finished get car 0's time for each lap plus 1 to 3 random
				// seconds, for laps 0 through nLaps.
				for (int i = 1; i < 4; i++) {
					
					if (!carro[i].gameFinished) {
						carro[i].gameFinished = true;
						for (int j = 0; j <= carro[i].nLaps; j++) {
							carro[i].timeOfLaps[j] = carro[0].timeOfLaps[j] + UnityEngine.Random.Range(1.0f, 3.0f);
						}
					}
				}		
				
			
				float[] timeOfRace = new float[4];
				
				for (int i = 0; i < 4; i++) {
					
					for (int j = 0; j <= carro[i].nLaps; j++) {
						
						timeOfRace[i] = timeOfRace[i] + carro[i].timeOfLaps[j];
						
					}
					
				}
				
				// Each pass picks the smallest remaining total and marks it with 1000 so it is not
				// picked again; totals must stay under 1000 to rank. Example: totals 90, 80, 95,
				// 85 give carPos 2, 4, 1, 3.
				for (int i = 0; i < 4; i++) {
					
					float minorTime = 1000;
					int indexMinorTime = 0;
					
					for (int j = 0; j < 4; j++) {
						
						if (timeOfRace[j] < minorTime) {
							minorTime = timeOfRace[j];
							indexMinorTime = j;
						}
						
					}	
					
					timeOfRace[indexMinorTime] = 1000f;
					carPos[i] = indexMinorTime + 1;
					
				}
				
				level.FinishMusic();
				
				// Places 1 to 4 earn 10, 8, 5 and 3 points; in the example above, car 2 gets 10.
				for (int i = 0; i < 4; i++) {
					
					switch (i)
					{
					case 0:
						GameManager.finalCorrida[carPos[i]-1].Pts = 10;
						break;
					case 1:
						GameManager.finalCorrida[carPos[i]-1].Pts = 8;
						break;
					case 2:
						GameManager.finalCorrida[carPos[i]-1].Pts = 5;
						break;
					case 3:
						GameManager.finalCorrida[carPos[i]-1].Pts = 3;
						break;
					}
					
				}
				
				// Each car's time is summed again and added, with its points, to the matching
				// user's running totals.
				for (int i = 0; i < 4; i++) {
					
					GameManager.finalCorrida[i].Time = 0;
					
					for (int j = 0; j <= carro[i].nLaps; j++) {
						
						GameManager.finalCorrida[i].Time = GameManager.finalCorrida[i].Time + carro[i].timeOfLaps[j];
						
					}
					
					GameManager.finalCorrida[i].User = i;
					
					GameManager.users[i].timePistas += GameManager.finalCorrida[i].Time; 
					GameManager.users[i].AcumulatedPoints += GameManager.finalCorrida[i].Pts;
					
				}
				
				oneTime = false;
				
				end = new EndCorrida();
				end.Hide(true);
				end.Show();
				
				// The handler removes itself after clearing events. With fewer than four tracks
				// done it loads interfacePosGame. Otherwise it sorts users with CarUserManager as
				// comparer and stores each real player's sorted index in HUDPodium. It then loads
				// cenaGameOver when a lone player is at index 3, else cena 2.
				end.AddListener((int)EndCorridaEvents.OK, delegate(GUIBaseEvent ev) {
					
					EventManager.ClearAll();
					
					end.RemoveAllListeners((int)EndCorridaEvents.OK);
					
					if(GameManager.PistasConcluidas.Count < 4){
						
						GUIStage.stage.RemoveChild(end);
						GUIStage.stage.RemoveChild(IconsIngame.acceptWin);
						GUIStage.stage.RemoveChild(IconsIngame.instance);
										
					
						GameManager.Border = null; 
						
						EventManager.ClearAll();
						ByteTween.CancelAll();
						TimerManager.RemoveAll();
						InputLogManager.RemoveAll();
						InputComboManager.RemoveAll();
						
						Application.LoadLevel("interfacePosGame");
						
					}else{
						
						List<CarUserManager> arrayFinal= new List<CarUserManager>();
						
						foreach (CarUserManager value in GameManager.users.ToArray()) {
							arrayFinal.Add(value);
						}
			
						CarUserManager comparer = new CarUserManager(0, 0 );
						
						arrayFinal.Sort(comparer);
						
						for(int i = 0 ; i < 4 ; i++){
							
							if(arrayFinal[i].isRealPlayer && arrayFinal[i].idPlayer == 0) 
								HUDPodium.posPlayer1 = i;
							
							if(arrayFinal[i].isRealPlayer && arrayFinal[i].idPlayer == 1) 
								HUDPodium.posPlayer2 = i;
							
						}
						
						GUIStage.stage.RemoveChild(end);
						GUIStage.stage.RemoveChild(IconsIngame.acceptWin);
						GUIStage.stage.RemoveChild(IconsIngame.instance);
					
						if(Level.N_PLAYERS == 1 && HUDPodium.posPlayer1 == 3 ){
							EventManager.ClearAll();
							ByteTween.CancelAll();
							TimerManager.RemoveAll();
							InputLogManager.RemoveAll();
							InputComboManager.RemoveAll();
							
							Application.LoadLevel("cenaGameOver");
							
						}else {
							EventManager.ClearAll();
							ByteTween.CancelAll();
							TimerManager.RemoveAll();
							InputLogManager.RemoveAll();
							InputComboManager.RemoveAll();
							
							Application.LoadLevel("cena 2");
						}
					}
				});
				
				// Centers the panel now, and again on every stage resize.
				end.x = Screen.width * 0.5f - end.width * 0.5f;
				end.y = Screen.height * 0.5f - end.height * 0.5f;
				
				GUIStage.stage.AddChild(end);
				
				GUIStage.stage.AddListener(GUIStageEventType.RESIZE, delegate(GUIBaseEvent ev) {
					
					if(end != null){
						end.x = Screen.width * 0.5f - end.width * 0.5f;
						end.y = Screen.height * 0.5f - end.height * 0.5f;
					}
					
				});
				
				
				GUIStage.stage.SwapChildren(end, IconsIngame.acceptWin);
				
			}
			
		}
		
		if(carro[0].gameFinished){
			mainCamera1.enabled = false;
			
			float distance = 100000;
			int numCam1 =0;
			
			// Compares the current camera with the next one, wrapping past the end to 0, and keeps
			// the nearer by squared distance. Example: with four cameras and camID1 at 3, indices
			// 3 and 0 are checked. Both are disabled in the loop, then the winner is enabled and
			// aimed at the car.
			for(int i = camID1;i <= camID1+1;i++){
				
				int index = i;
				if(index > cameras1.Length-1)
					index = 0;
				
				if(Vector3.SqrMagnitude(carro[0].transform.position - cameras1[index].transform.position) < distance ){
					numCam1 = index;
		
					distance = Vector3.SqrMagnitude(carro[0].transform.position - cameras1[index].transform.position);
				}
				
				cameras1[index].enabled = false;
			}
			
			camID1 = numCam1;
			
			cameras1[numCam1].enabled = true;
			level.cams[0] = cameras1[numCam1];
			cameras1[numCam1].transform.LookAt(carro[0].transform);
		}
		
		
		
		// Player 2 gets the same switching over its own camera set.
		if(Level.N_PLAYERS == 2 )
		if(carro[1].gameFinished){
			mainCamera2.enabled = false;
			
			float distance = 100000;
			int numCam2 =0;
			
			for(int i = camID2;i <= camID2+1;i++){
				
				int index = i;
				if(index > cameras2.Length-1)
					index = 0;
				
				if(Vector3.SqrMagnitude(carro[1].transform.position - cameras2[index].transform.position) < distance ){
					numCam2 = index;
		
					distance = Vector3.SqrMagnitude(carro[1].transform.position - cameras2[index].transform.position);
				}
				
				cameras2[index].enabled = false;
			}
			
			camID2 = numCam2;
			
			cameras2[numCam2].enabled = true;
		
		level.cams[1] = cameras2[numCam2];
			cameras2[numCam2].transform.LookAt(carro[1].transform);
			
		}
		
		
		
	}
}
