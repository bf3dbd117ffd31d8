/*
 * Shows each real player's podium rank when the scene starts. The ranks come from static fields
 * that FramePulator fills in, and the panels tween to the screen centre.
 */
using UnityEngine;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.manager;

public class HUDPodium : MonoBehaviour 
{
	public GUITexture player1;
	public GUITexture player2;
	public GUITexture pos1;
	public GUITexture pos2;
	
	public GUITexture congratulations;
	public GUITexture congratulations2;

	public GUITexture bkg;

	public Texture[] pos;

	public static int posPlayer1;
	public static int posPlayer2;
	
	void Start()
	{		
		// Ranks index pos directly, with 0 for first place, so pos needs an entry for every rank
		// that can occur.
		pos1.texture = pos[posPlayer1];
		pos2.texture = pos[posPlayer2];

		ByteTween.Add(player1.transform, "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);
		ByteTween.Add(pos1.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);
		
		if (Level.N_PLAYERS == 2)
		{
			ByteTween.Add(player2.transform, "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);
			ByteTween.Add(pos2.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);
		}
		
		// Only a first-place player gets a congratulations banner, and the second player's items
		// appear only when Level.N_PLAYERS is 2.
		if (posPlayer1 == 0)
		{
			ByteTween.Add(congratulations.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 2f, LinearEase.Ease);
		}
		
		if (posPlayer2 == 0 && Level.N_PLAYERS == 2)
		{
			ByteTween.Add(congratulations2.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 2f, LinearEase.Ease);
		}
		

	}
	

}
