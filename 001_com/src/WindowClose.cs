/*
 * Builds a confirmation dialog over a 535 by 222 background with three image buttons at y 25, 95
 * and 145, each centered horizontally and swapping its texture on hover. Two buttons tear down the
 * in-game GUI and global managers and then load another level; the third only fades the dialog.
 * The dialog starts at alpha -1 and is recentered whenever the stage raises RESIZED.
 */
using UnityEngine;
using com.branevia.events;
using com.branevia.gui;
using com.branevia.manager;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

public class WindowClose : GUIContainer {

	/// <summary>
	/// Both leave handlers remove this from the stage; nothing in this class assigns it.
	/// </summary>
	public GUIContainer icons;
	
	public WindowClose() {
		var imgJanela = new GUISprite(RocknrollGUI.LoadTexture("fundo_posicoes2"));
		imgJanela.size = new Vector2(535, 222);
		imgJanela.alpha = 1.0f;
		// The dialog takes the background's size, which the layout handler uses for centering.
		size = imgJanela.size;
		
		var btnSimBg = new GUISprite(RocknrollGUI.LoadTexture("sairJogo"));
		GUIEventHandler btnSimOver = ev => { btnSimBg.texture = RocknrollGUI.LoadTexture("sairJogo2"); };
		GUIEventHandler btnSimOut = ev => { btnSimBg.texture = RocknrollGUI.LoadTexture("sairJogo"); };

		var btnSairBg = new GUISprite(RocknrollGUI.LoadTexture("sair_sem_registro"));
		GUIEventHandler btnSairOver = ev => { btnSairBg.texture = RocknrollGUI.LoadTexture("sair_sem_registro_over"); };
		GUIEventHandler btnSairOut = ev => { btnSairBg.texture = RocknrollGUI.LoadTexture("sair_sem_registro"); };

		var btnNaoBg = new GUISprite(RocknrollGUI.LoadTexture("cancelar"));
		GUIEventHandler btnNaoOver = ev => { btnNaoBg.texture = RocknrollGUI.LoadTexture("cancelar2"); };
		GUIEventHandler btnNaoOut = ev => { btnNaoBg.texture = RocknrollGUI.LoadTexture("cancelar"); };

		// Handler of the button built from "sair_sem_registro". Unlike btnSimClick it also removes the
		// parent and leaves input log and combo managers alone.
		GUIEventHandler btnSairClick = ev => { 
			GUIStage.stage.RemoveChild(this.icons);
			if (StartAndEndRace.end != null)  {
				GUIStage.stage.RemoveChild(StartAndEndRace.end);
				StartAndEndRace.end = null;
			}
			this.visible = false;
			EventManager.ClearAll();
			ByteTween.CancelAll();		
			TimerManager.RemoveAll();	
			GameManager.Border.visible = true;
			GUIStage.stage.RemoveChild(this);
			GUIStage.stage.RemoveChild(this.parent);
			GUIStage.stage.RemoveChild(GameManager.Border);
			GameManager.Border = null;
			
			Application.LoadLevel("interface");
		};
		// Besides the shared teardown it clears the input log and combo managers, sets Loader.exit
		// and loads level index 0 instead of "interface".
		GUIEventHandler btnSimClick = ev => { 
			GUIStage.stage.RemoveChild(this.icons);
			if (StartAndEndRace.end != null){
				GUIStage.stage.RemoveChild(StartAndEndRace.end);
				StartAndEndRace.end = null;
			}
			this.visible = false;
			EventManager.ClearAll();
			ByteTween.CancelAll();		
			TimerManager.RemoveAll();	
			InputLogManager.RemoveAll();
			InputComboManager.RemoveAll();
			// The border is shown, then removed and set to null, so later code finds no border.
			GameManager.Border.visible = true;
			GUIStage.stage.RemoveChild(this);
			GUIStage.stage.RemoveChild(GameManager.Border);
			GameManager.Border = null;
			
			Loader.exit = true;
			Application.LoadLevel(0);
		};
		// Cancel only tweens alpha back to the starting -1 over 0.5 s; visible and stage
		// membership stay as they are.
		GUIEventHandler close = ev => { ByteTween.Add(this, "alpha", -1.0f, 0.5f, 0f, CubicEase.Out); };

		// Centers the dialog, for example (900 - 535) / 2 = 182.5 on a 900-wide stage; it runs
		// only on RESIZED, not at construction.
		GUIEventHandler onLayout = be => {
				this.x = (GUIStage.stage.width - this.width) / 2;
				this.y = (GUIStage.stage.height - this.height) / 2;
		};
		
		alpha = -1;
		
		btnSimBg.AddListener(GUIMouseEventType.OVER, btnSimOver);
		btnSimBg.AddListener(GUIMouseEventType.OUT, btnSimOut);
		btnSairBg.AddListener(GUIMouseEventType.OVER, btnSairOver);
		btnSairBg.AddListener(GUIMouseEventType.OUT, btnSairOut);
		btnNaoBg.AddListener(GUIMouseEventType.OVER, btnNaoOver);
		btnNaoBg.AddListener(GUIMouseEventType.OUT, btnNaoOut);
		btnSairBg.AddListener(GUIMouseEventType.DOWN, btnSairClick);
		btnSimBg.AddListener(GUIMouseEventType.DOWN, btnSimClick);
		btnNaoBg.AddListener(GUIMouseEventType.DOWN, close);
		
		btnSairBg.y = 25;
		btnSairBg.x = imgJanela.width * 0.5f - btnSairBg.width * 0.5f;
		
		btnSimBg.y = 95;
		btnSimBg.x = imgJanela.width * 0.5f - btnSimBg.width * 0.5f;
		
		btnNaoBg.y = 145;
		btnNaoBg.x = imgJanela.width * 0.5f - btnNaoBg.width * 0.5f;
		
		AddChild(imgJanela);
		AddChild(btnSimBg);
		AddChild(btnSairBg);
		AddChild(btnNaoBg);
		
		GUIStage.stage.AddListener(GUIStageEventType.RESIZED, onLayout);
	}

}
