/*
 * Runs the podium scene: it ranks the users, stores each real player's rank in HUDPodium's static
 * fields, and shows rank badges while a named animation plays. A frame timer drives the scene.
 * Past 23 s the panels and congratulations slide in and out while the background and music fade,
 * and past 28 s all managers are cleared and the next scene loads. A skip button jumps both the
 * animation and the timer to the 23 s mark.
 */
using UnityEngine;
using System.Collections.Generic;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.manager;


[System.Serializable]
public class AnimPart 
{
	public float startTime;
	public float endTime;
	
	public AnimPart(): base() {
	}

}

public class FramePulator : MonoBehaviour 
{
	public AnimPart[] anims;
	public string animName;
	private float duration;

	private PodiumNextButton next;

	public GUITexture player1;
	public GUITexture player2;

	public GUITexture pos1;
	public GUITexture pos2;
	
	public GUITexture congratulations;
	public GUITexture congratulations2;

	public GUITexture fundo;

	public Texture[] pos;

	public static int posPlayer1;
	public static int posPlayer2;

	private bool oneTime;
	
	void Start()
	{
		oneTime = false;
		List<CarUserManager> ranking = new List<CarUserManager>();
		
		
		foreach (CarUserManager u in GameManager.users.ToArray())
			ranking.Add(u);
		
		
		CarUserManager comparer = new CarUserManager(0 , 0);
		// Sorts with a CarUserManager instance as the comparer, so index 0 holds first place.
		ranking.Sort(comparer);
		
		// Reads the first four ranks, so at least four users are needed. If no entry matches a
		// player, that static field keeps its previous value, which starts at 0.
		for (int i=0; i<4; i++)
		{
			if (ranking[i].isRealPlayer && ranking[i].idPlayer == 0)
				HUDPodium.posPlayer1 = i;
			if (ranking[i].isRealPlayer && ranking[i].idPlayer == 1)
				HUDPodium.posPlayer2 = i;
		}
		// The rank indexes the badge textures directly, so pos needs at least four entries.
		pos1.texture = pos[HUDPodium.posPlayer1];
		pos2.texture = pos[HUDPodium.posPlayer2];

		next = new PodiumNextButton();
		GUIStage.stage.AddChild(next);
		next.AddListener(GUIMouseEventType.CLICK, delegate(GUIBaseEvent ev) {
			// Acts only before 23 s. Setting duration to 23 lets the next Update pass the > 23
			// check.
			if (duration < 23)
			{
				animation[animName].normalizedTime = 1f;
				duration = 23f;
			}
		});
		
		
	}
	
	void Update () 
	{
		duration += Time.deltaTime;
		
		fundo.pixelInset = new Rect(0, 0, GUIStage.stage.width, GUIStage.stage.height);

		// GUITexture positions are viewport fractions. Each panel tweens to the centre (0.5, 0.5),
		// then the calls with 4.5 move it off screen to x 1.5 or -1.5.
		if (duration > 23 && !oneTime)
		{
			ByteTween.Add(player1.transform, "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 0f, LinearEase.Ease);
			ByteTween.Add(pos1.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 0f, LinearEase.Ease);
			
			ByteTween.Add(player1.transform, "position", new Vector3(1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			ByteTween.Add(pos1.transform,    "position", new Vector3(-1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			ByteTween.Add(this.audio, "volume", 0f, 1f, 4.5f, LinearEase.Ease);

			ByteTween.Add(fundo, "color", new Color(0, 0, 0, 0.2f), 1f, 0f, CubicEase.Out);
			ByteTween.Add(fundo, "color", new Color(0, 0, 0, 1f), 1f, 4.5f, CubicEase.Out);

			if (Level.N_PLAYERS == 2)
			{
				ByteTween.Add(player2.transform, "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 0f, LinearEase.Ease);
				ByteTween.Add(pos2.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 0f, LinearEase.Ease);
				
				ByteTween.Add(player2.transform, "position", new Vector3(1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
				ByteTween.Add(pos2.transform,    "position", new Vector3(-1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			}
			
			if (HUDPodium.posPlayer1 == 0)
			{
				ByteTween.Add(congratulations.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 0f, LinearEase.Ease);
				ByteTween.Add(congratulations.transform, "position", new Vector3(-1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			}
			
			if (HUDPodium.posPlayer2 == 0 && Level.N_PLAYERS == 2)
			{
				ByteTween.Add(congratulations2.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 0f, LinearEase.Ease);
				ByteTween.Add(congratulations2.transform, "position", new Vector3(-1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			}
			oneTime = true;
			
		}

		if (duration > 28)
		{
			GUIStage.stage.RemoveChild(next);
			GameManager.Border = null;
			EventManager.ClearAll();
			ByteTween.CancelAll();
			TimerManager.RemoveAll();
			InputLogManager.RemoveAll();
			InputComboManager.RemoveAll();	   
			Application.LoadLevel("interfacePosGame");
		}

	
		for(int i=0; i<anims.Length; i++)
		{		
			// If the play head is inside a window, it jumps to that window's end: with a window of
			// 2 to 5 and time 3, the time becomes 5. Windows are checked in array order within one
			// frame.
			if(animation[animName].time >= anims[i].startTime && animation[animName].time < anims[i].endTime)
			{
				animation[animName].time = anims[i].endTime;
			}	
		}
	}
}
