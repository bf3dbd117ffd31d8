/*
 * A full-stage loading overlay: a background at stage width, a text sprite at (20, 20) and a
 * centred border. It starts invisible at alpha 0. Show fades it in, and Hide fades or snaps it
 * out. On each stage resize it redoes the layout and shows or hides both borders by the
 * constructor's size test.
 */
using com.branevia.gui;
using UnityEngine;
using com.branevia.display;
using com.branevia.events;
using com.branevia.motion.tween.transition;
using com.branevia.motion.tween;

class Loading : GUIContainer
{
	private GUISprite _loader;
	private GUISprite _textLoading;
	private GUISprite _border;
	public Loading()
	{
		_loader = new GUISprite(RocknrollGUI.LoadTexture("urbana_1"));
		_loader.width = GUIStage.stage.width;
		// Height is 0.625 of width, so a width of 1280 gives 800.
		_loader.height = _loader.width * 0.625f;
		AddChild(_loader);
		
		_textLoading = new GUISprite(RocknrollGUI.LoadTexture("loading"));
		_textLoading.x = 20f;
		_textLoading.y = 20f;
		AddChild(_textLoading);

		_border = new GUISprite(RocknrollGUI.LoadTexture("border"));
		AddChild(_border);

		GUIStage.stage.AddListener(GUIStageEventType.RESIZE, delegate(GUIBaseEvent be)
			{

				_loader.width = GUIStage.stage.width;
				_loader.height = _loader.width * 0.625f;

				_textLoading.x = 20f;
				_textLoading.y = 20f;
				
				_border.x = (GUIStage.stage.width - _border.width) / 2f;
				_border.y = (GUIStage.stage.height - _border.height) / 2f;
				
				// Borders hide only when the stage is at least 891.99 by 497.97, so a 900 by 500
				// stage hides them and 880 by 500 shows them.
				if (GUIStage.stage.width >= 0.99f * 901 && GUIStage.stage.height >= 0.99f * 503)
				{
					GameManager.Border.visible = false;
					_border.visible = false;
				}
				else
				{
					GameManager.Border.visible = true;
					// Each read of GameManager.Border also removes it from the stage and adds it
					// again.
					GameManager.Border.x = Screen.width * 0.5f - GameManager.Border.width * 0.5f;
					GameManager.Border.y = Screen.height * 0.5f - GameManager.Border.height * 0.5f;
					_border.visible = true;
				}
			});
	
		if (GUIStage.stage.width >= 0.99f * 901 && GUIStage.stage.height >= 0.99f * 503)
		{
			GameManager.Border.visible = false;
			_border.visible = false;
		}
		else
		{
			GameManager.Border.visible = true;
			GameManager.Border.x = Screen.width * 0.5f - GameManager.Border.width * 0.5f;
			GameManager.Border.y = Screen.height * 0.5f - GameManager.Border.height * 0.5f;
			_border.visible = true;
		}
		alpha = 0;
		visible = false;
		mouseEnabled = true;
	}
	
	public void Show()
	{
		visible = true;
		ByteTween.Add(this, "alpha", 1f, 0.5f, 0, CubicEase.Out);
	
		if(!Screen.fullScreen)
		{
			AddChild(_border);
		}
		else
		{
			RemoveChild(_border);
		}

		// Dispatching RESIZE reruns the layout and border checks for the current screen mode.
		GUIStage.stage.Dispatch(GUIStageEventType.RESIZE);
	}
	
	public void Hide(bool isNow)
	{
		if (isNow)
		{
			this.alpha = 0f;
			this.visible = false;
		}
		else
		{
			// visible is cleared only when the fade's END event fires, so the overlay still counts
			// as visible during the fade.
			ByteTween.Add(this, "alpha", 0, 0.5f, 1, CubicEase.Out).AddListener(TweenEventType.END, delegate(TweenEvent be) { this.visible = false; });
		}
	}
	
	protected override void Draw ()
	{
		if(this.alpha <= 0 || this.visible == false) return;
		
		base.Draw();
	}
}
