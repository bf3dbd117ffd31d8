/*
 * Runs the game-over scene. It first activates the car model that matches player 0's car choice.
 * After 5 s it slides the result panels in and out and fades the background and music, and after
 * 10.5 s it clears all managers and loads the next scene. A skip button, removed once the 5 s step
 * runs, jumps the animation near its end and the timer to 5 s.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.manager;

public class GameOver : MonoBehaviour 
{
	public GUITexture player1;
	public GUITexture pos1;
	public GUITexture lastPos;
	public GUITexture text;
	public GUITexture fundo;
	public Transform[] cars;

	private float timer;
	
	private bool oneTime;

	private PodiumNextButton next;

	void Start()
	{
		next = new PodiumNextButton();
		GUIStage.stage.AddChild(next);
		next.AddListener(GUIMouseEventType.CLICK, delegate(GUIBaseEvent ev) {
			if (timer < 5)
			{
				// 0.99 leaves the clip just before its end rather than at it.
				animation["game_over_anim"].normalizedTime = 0.99f;
				timer = 5f;
			}
		});
	
		oneTime = false;
		// Loops over four users and needs at least four; the car picked is the matching user's.
		for (int i=0; i<4; i++)
		{
			if (GameManager.users[i].isRealPlayer && GameManager.users[i].idPlayer == 0)
			{
				// Car values map to models out of order: 1 to cars[2], 2 to cars[1], 3 to cars[3]
				// and 4 to cars[0]. Any other value activates no model, and cars needs four
				// entries.
				switch (GameManager.users[i].Car)
				{
				case 1 : Ativar(cars[2]); break;
				case 2 : Ativar(cars[1]); break;
				case 3 : Ativar(cars[3]); break;
				case 4 : Ativar(cars[0]); break;
				}
			}
		}
	}
	
	void Update () 
	{
		timer += Time.deltaTime;

		// oneTime makes this block run once. Panels tween to the centre (0.5, 0.5), and the calls
		// with 4.5 send them off screen to x 1.5 or -1.5.
		if (timer > 5 && !oneTime)
		{
			ByteTween.Add(player1.transform, "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);
			ByteTween.Add(pos1.transform,    "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);
			ByteTween.Add(lastPos.transform, "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);
			ByteTween.Add(text.transform, "position", new Vector3(0.5f, 0.5f, 0), 0.3f, 1f, LinearEase.Ease);

			ByteTween.Add(fundo, "color", new Color(0, 0, 0, 0.2f), 1f, 0f, CubicEase.Out);
			
			ByteTween.Add(player1.transform, "position", new Vector3(1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			ByteTween.Add(pos1.transform,    "position", new Vector3(-1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			ByteTween.Add(lastPos.transform, "position", new Vector3(1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
			ByteTween.Add(text.transform, "position", new Vector3(-1.5f, 0.5f, 0), 0.3f, 4.5f, LinearEase.Ease);
		
			ByteTween.Add(fundo, "color", new Color(0, 0, 0, 1f), 1f, 4.5f, CubicEase.Out);
			
			GUIStage.stage.RemoveChild(next);
			oneTime = true;
			ByteTween.Add(this.audio, "volume", 0f, 1f, 4.5f, LinearEase.Ease);

		}
	
		if (timer > 10.5f)
		{
			GameManager.Border = null;
			EventManager.ClearAll();
			ByteTween.CancelAll();
			TimerManager.RemoveAll();
			InputLogManager.RemoveAll();
			InputComboManager.RemoveAll();	   
			Application.LoadLevel("interfacePosGame");
		}
		
		fundo.pixelInset = new Rect(0, 0, GUIStage.stage.width, GUIStage.stage.height);
	
	}
	
	/// <summary>
	/// Sets t and every descendant active, recursing depth first.
	/// </summary>
	void Ativar(Transform t)
	{
		t.gameObject.active = true;
		for (int i=0; i<t.GetChildCount(); i++)
		{
			Ativar(t.GetChild(i));
		}
	}
	

}
