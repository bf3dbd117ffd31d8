/*
 * Post-game counterpart of Interfaces. It creates a ScreenControlPosGame, registers it on
 * GameManager and sets border visibility from full-screen mode. It recentres the screen and car
 * camera viewport on each resize, and one resize is dispatched right away.
 */
using com.branevia.manager;
using com.branevia.system;
using com.branevia.events;
using com.branevia.gui;
using UnityEngine;

class InterfacesPosGame : GUIPrototype 
{
	ScreenControlPosGame _gui;

	public override void Start()
	{
		base.Start();

		GameManager.BorderFullScreen = null;
		GameManager.Border = null;

		_gui = new ScreenControlPosGame();
		GUIStage.stage.AddChild(_gui);

		_gui.Hide(true);
		_gui.Show();

		GameManager.ScreenControlPosGame = _gui;
		GameManager.Border.visible = !Screen.fullScreen;
		GameManager.BorderFullScreen.visible = Screen.fullScreen;
		
		GUIStage.stage.AddListener(GUIStageEventType.RESIZE, delegate (GUIBaseEvent be)
		{
			// Horizontal centring assumes a screen 900 units wide, while vertical centring uses
			// the screen's own height.
			_gui.x = (GUIStage.stage.width - 900.0f) / 2.0f;
			_gui.y = (GUIStage.stage.height - _gui.height) / 2.0f;

			if(RocknrollGUI.CamCar != null)
			{
				if(GUIStage.stage.width >= 899.0f && GUIStage.stage.height >= 499.0f)
				{
					Vector2 _v = new Vector2(900.0f / Screen.width, 500.0f / Screen.height);
					RocknrollGUI.CamCar.rect = new Rect((1 - _v.x) * 0.5f, (1 - _v.y) * 0.5f, _v.x, _v.y);
				}
			}
		});

		GUIStage.stage.Dispatch(GUIStageEventType.RESIZE);

	}
}
