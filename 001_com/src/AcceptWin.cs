/*
 * Builds a half-transparent pause panel with three image buttons (leave championship, leave game,
 * cancel) that swap to a second texture while hovered. Both exit buttons run the same teardown:
 * remove the panel's overlays from GUIStage.stage, then clear the global event, tween, timer,
 * input-log and combo managers. After that, one loads the "interface" scene; the other goes to the
 * "loading" scene in the web player and quits elsewhere. Cancel only fades the panel back to alpha
 * -1, which is also its starting value.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.manager;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

public class AcceptWin : GUIContainer {

	/// <summary>
	/// Both exit handlers remove this from the stage as their first step.
	/// </summary>
	public GUIContainer icons;
	
	public AcceptWin ()
	{
		GUISprite fundo = new GUISprite(RocknrollGUI.LoadTexture("fundo_posicoes2"));
		
		fundo.size = new Vector2(535F,222F);
		fundo.alpha = 0.5F;
		this.size = fundo.size;
		
		
		GUISprite exitGame = new GUISprite(RocknrollGUI.LoadTexture("sairJogo"));
		GUISprite exitStage =  new GUISprite(RocknrollGUI.LoadTexture("sairCampeonato"));
		GUISprite cancel = new GUISprite(RocknrollGUI.LoadTexture("cancelar"));	
				
		// Same value the cancel handler tweens back to, so the panel starts in its dismissed
		// state.
		this.alpha = -1F;		
				
		exitGame.AddListener(com.branevia.events.GUIMouseEventType.OVER,delegate(com.branevia.events.GUIBaseEvent ev){
			exitGame.texture = RocknrollGUI.LoadTexture("sairJogo2");});
		exitGame.AddListener(com.branevia.events.GUIMouseEventType.OUT,delegate(com.branevia.events.GUIBaseEvent ev){
			exitGame.texture = RocknrollGUI.LoadTexture("sairJogo");});
		
		exitStage.AddListener(com.branevia.events.GUIMouseEventType.OVER,delegate(com.branevia.events.GUIBaseEvent ev){
			exitStage.texture = RocknrollGUI.LoadTexture("sairCampeonato2");});
		exitStage.AddListener(com.branevia.events.GUIMouseEventType.OUT,delegate(com.branevia.events.GUIBaseEvent ev){
			exitStage.texture = RocknrollGUI.LoadTexture("sairCampeonato");});	
		
		cancel.AddListener(com.branevia.events.GUIMouseEventType.OVER,delegate(com.branevia.events.GUIBaseEvent ev){
			cancel.texture = RocknrollGUI.LoadTexture("cancelar2");});
		
		cancel.AddListener(com.branevia.events.GUIMouseEventType.OUT,delegate(com.branevia.events.GUIBaseEvent ev){
			cancel.texture = RocknrollGUI.LoadTexture("cancelar");});
		
		// Overlays are removed and every manager is cleared before the scene change, so no pending
		// event, tween or timer is left pointing at objects that have been taken off the stage.
		exitStage.AddListener(com.branevia.events.GUIMouseEventType.DOWN,delegate(com.branevia.events.GUIBaseEvent ev){
			GUIStage.stage.RemoveChild(this.icons);
			if(StartAndEndRace.end!=null){
				GUIStage.stage.RemoveChild(StartAndEndRace.end);
				StartAndEndRace.end = null;
			}
			this.visible = false;
			EventManager.ClearAll();
			ByteTween.CancelAll();
			TimerManager.RemoveAll();
			InputLogManager.RemoveAll();
			InputComboManager.RemoveAll();
			
			
			
			GameManager.Border.visible = true;
			
			
			
			
			GUIStage.stage.RemoveChild(this);
			GUIStage.stage.RemoveChild(GameManager.Border);
			if(GameManager.ScreenControlPosGame!=null){
				GUIStage.stage.RemoveChild(GameManager.ScreenControlPosGame);
			}
			
			
			
			// The static reference is cleared after the border is removed from the stage.
			GameManager.Border = null;
			
			
			Application.LoadLevel("interface");
	
		});
		// Runs the same teardown as the championship exit, except that GameManager.Border is
		// nulled before the ScreenControlPosGame check.
		exitGame.AddListener(com.branevia.events.GUIMouseEventType.DOWN,delegate(com.branevia.events.GUIBaseEvent ev){
            GUIStage.stage.RemoveChild(this.icons);
			if(StartAndEndRace.end!=null){
				GUIStage.stage.RemoveChild(StartAndEndRace.end);
				StartAndEndRace.end = null;
			}
			this.visible = false;
			EventManager.ClearAll();
			ByteTween.CancelAll();
			TimerManager.RemoveAll();
			InputLogManager.RemoveAll();
			InputComboManager.RemoveAll();
			
			GameManager.Border.visible = true;
			GUIStage.stage.RemoveChild(this);
			GUIStage.stage.RemoveChild(GameManager.Border);
			GameManager.Border = null;
			if(GameManager.ScreenControlPosGame!=null){
				GUIStage.stage.RemoveChild(GameManager.ScreenControlPosGame);
			}
			// Application.Quit does nothing in the web player, so there it resets the window to
			// 900x502, sets Loader.exit and loads the "loading" scene instead.
			if(Application.platform == RuntimePlatform.WindowsWebPlayer||Application.platform == RuntimePlatform.OSXWebPlayer)
			{
				Screen.SetResolution(900,502,false);
				Loader.exit = true;
				Application.LoadLevel("loading");
			}
			else{Application.Quit();}
		});
		
		// Only fades the panel to alpha -1 over 0.5 seconds with no delay. The panel stays on the
		// stage.
		cancel.AddListener(com.branevia.events.GUIMouseEventType.DOWN,delegate(com.branevia.events.GUIBaseEvent ev){
			ByteTween.Add(this,"alpha",-1F,0.5F,0,CubicEase.Out);
		});
		
		// Buttons are stacked at y 45, 95 and 145, and each is centred on the background. For
		// example, with the 535-wide background and a 200-wide button, x = 267.5 - 100 = 167.5.
		exitStage.y = 45;
		exitStage.x = fundo.width*0.5F - exitStage.width*0.5F;
		exitGame.y = 95;
		exitGame.x = fundo.width*0.5F - exitGame.width*0.5F;
		cancel.y = 145;
		cancel.x = fundo.width*0.5F - cancel.width*0.5F;
		
		
		AddChild(fundo);
		AddChild(exitGame);
		AddChild(exitStage);
		AddChild(cancel);
		
	}
}
