/*
 * Builds the in-game ScreenControl and registers it on GameManager. It keeps the screen and
 * GameManager.Border centred on every stage resize, and the dispatch after registering runs the
 * handler once right away.
 */
using com.branevia.manager;
using com.branevia.system;
using com.branevia.events;
using com.branevia.gui;
using UnityEngine;


class Interfaces : GUIPrototype 
{
	ScreenControl _gui;

	public override void Start()
	{
		base.Start();

		// Clears the shared GameManager references before the new screen is created.
		GameManager.ScreenControl = null;
		GameManager.ScreenControlPosGame = null;
		GameManager.BorderFullScreen = null;
		GameManager.Border = null;

		_gui = new ScreenControl(1);
		stage.AddChild(_gui);	
		
		_gui.Hide(false);
		_gui.Show();

		GameManager.ScreenControl = _gui;

		GUIStage.stage.AddListener(GUIStageEventType.RESIZE, delegate (GUIBaseEvent be)
        {
			_gui.x = (GUIStage.stage.width - 900.0f) / 2.0f;
			_gui.y = (GUIStage.stage.height - _gui.height) / 2.0f;

			if(RocknrollGUI.CamCar != null)
			{
				if(GUIStage.stage.width >= 899.0f && GUIStage.stage.height >= 499.0f)
				{
					// Fraction of the screen that a 900×500 viewport covers, e.g. 900/1800 = 0.5
					// wide; the rect is centred with an offset of (1-0.5)/2 = 0.25.
					Vector2 _v = new Vector2(900.0f/Screen.width, 500.0f/Screen.height);
					RocknrollGUI.CamCar.rect = new Rect((1-_v.x) * 0.5f, (1-_v.y) * 0.5f, _v.x, _v.y);
				}
			}

			GameManager.Border.x = (GUIStage.stage.width - GameManager.Border.width) / 2.0f;
			GameManager.Border.y = (GUIStage.stage.height - GameManager.Border.height) / 2.0f;
		});

		GUIStage.stage.Dispatch(GUIStageEventType.RESIZE);
		GameManager.Border.visible = !Screen.fullScreen;
		GameManager.BorderFullScreen.visible = Screen.fullScreen;
	}
}
