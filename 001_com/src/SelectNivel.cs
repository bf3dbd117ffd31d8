/*
 * Shows a difficulty picker made of three buttons over a background sprite. Each button stores a
 * level in GameManager.Dificuldade (1, 2 or 3), plays the animated Hide and dispatches
 * ScreenControlEvent.PROXIMO. Positione sets the resting layout, Show tweens the side buttons
 * inward and fades everything in, and Hide either snaps the children to their start values or
 * fades them out. ScreenLock.LOCKED is set while a transition runs and cleared by a 0.5 s timer.
 */
using UnityEngine;

using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.screen;
using com.branevia.system;

class SelectNivel : GUIContainer
{
	GUISprite _title;
	GUISprite _back;
	
	ButtonComplete _facil;
	ButtonComplete _normal;
	ButtonComplete _dificil;
	
	public bool isSelected;
	
	public SelectNivel()
	{
		Init();
	}
	
	/// <summary>
	/// Size is reported from the background sprite rather than the base value, so anything that
	/// centres this container uses the artwork's size.
	/// </summary>
	public override float width
	{
		get { return _back.width;  }
		set { base.width  = value; }
	}
	
	public override float height
	{
		get { return _back.height;	  }
    set { base.height = value; }
	}
	
	void Init()
	{
		_back = new GUISprite(RocknrollGUI.LoadTexture("back_dificuldade"));
		AddChild(_back);
		
		_title = new GUISprite(RocknrollGUI.LoadTexture("text_selecione_dificuldade"));
		AddChild(_title);
		
		_facil = new ButtonComplete(RocknrollGUI.LoadTexture("facil"), RocknrollGUI.LoadTexture("facil_over"), RocknrollGUI.LoadTexture("facil_over"));
		AddChild(_facil);
		_normal = new ButtonComplete(RocknrollGUI.LoadTexture("normal"), RocknrollGUI.LoadTexture("normal_over"), RocknrollGUI.LoadTexture("normal_over"));
		AddChild(_normal);
		_dificil = new ButtonComplete(RocknrollGUI.LoadTexture("dificil"), RocknrollGUI.LoadTexture("dificil_over"), RocknrollGUI.LoadTexture("dificil_over"));
		AddChild(_dificil);
		
		Positione();
		// Each handler writes the level before Hide and Dispatch, so code reacting to PROXIMO
		// already finds the new value in GameManager.Dificuldade.
		_facil.AddListener(GUIMouseEventType.CLICK, (GUIBaseEvent be) => {
														GameManager.Dificuldade = 1;
														Hide(false, false);
														Dispatch((int)ScreenControlEvent.PROXIMO);
													});
		_normal.AddListener(GUIMouseEventType.CLICK, (GUIBaseEvent be) => {
														GameManager.Dificuldade = 2;
														Hide(false, false);
														Dispatch((int)ScreenControlEvent.PROXIMO);
													});
		_dificil.AddListener(GUIMouseEventType.CLICK, (GUIBaseEvent be) => {
														GameManager.Dificuldade = 3;
														Hide(false, false);
														Dispatch((int)ScreenControlEvent.PROXIMO);
													});
		
	}
	
	void Positione()
	{
		_title.x = (_back.width - _title.width)/2;
		_title.y = 100;
		
		_normal.x = (_back.width - _normal.width)/2;
		// Example: with a 1000-wide back and 200-wide buttons, _normal sits at x 400, _facil at
		// 150 and _dificil at 650; Show then tweens the side buttons to 240 and 560.
		_normal.y = (_back.height - _normal.height)/2+25;
		
		_facil.x = (_back.width - _facil.width)/2 - 250;
		_facil.y = _normal.y;
		
		_dificil.x = (_back.width - _dificil.width)/2 + 250;
		_dificil.y = _normal.y;
	}
	
	public void Show()
	{
		ScreenLock.LOCKED = true;
		visible = true;
		ByteTween.Add<float> (_back, "alpha", 1, 0.3f, 0, CubicEase.In);
		ByteTween.Add<float> (_title, "scaleY", 1, 0.5f, 0, CubicEase.In);
		ByteTween.Add<float> (_dificil, "x", (_back.width - _dificil.width)/2 + 160, 0.5f, 0, CubicEase.Out);
		ByteTween.Add<float> (_facil, "x", (_back.width - _facil.width)/2 - 160, 0.5f, 0, CubicEase.Out);
		ByteTween.Add<float> (_facil, "alpha", 1, 0.5f, 0, CubicEase.In);
		ByteTween.Add<float> (_normal, "alpha", 1, 0.5f, 0, CubicEase.In);
		ByteTween.Add<float> (_dificil, "alpha", 1, 0.5f, 0, CubicEase.In);
		Timer.TimedFunction(0.5f, () => {
							ScreenLock.LOCKED = false;
							});
	}
	
	public void Hide(bool isNow, bool isBacking)
	{
		if(isNow)
		{
			visible = false;
			_back.alpha = 0;
			_title.scaleY = 0;
			// Resets each animated property to the value Show's tweens start from: back and
			// _normal transparent, title flattened, side buttons at x -200 and 1100.
			_facil.x = -200;
			_dificil.x = 1100;
			_normal.alpha = 0;
		}
		else
		{
			ScreenLock.LOCKED = true;
			ByteTween.Add<float> (_title, "scaleY", 0, 0.5f, 0, CubicEase.Out);
			ByteTween.Add<float> (_facil, "alpha", 0, 0.5f, 0, CubicEase.Out);
			ByteTween.Add<float> (_normal, "alpha", 0, 0.5f, 0, CubicEase.Out);
			ByteTween.Add<float> (_dificil, "alpha", 0, 0.5f, 0, CubicEase.Out);
			// When going back, the background fade gets 1 instead of 0 as its fifth tween argument
			// and its completion leaves the side buttons in place; otherwise completion also moves
			// them to -200 and 1100 for the next Show.
			if(isBacking)
				(ByteTween.Add<float> (_back, "alpha", 0, 0.5f, 1, CubicEase.Out)).AddListener(TweenEventType.COMPLETE, (TweenEvent te) => {
																										visible = false;
																									});
			else
				(ByteTween.Add<float> (_back, "alpha", 0, 0.5f, 0, CubicEase.Out)).AddListener(TweenEventType.COMPLETE, (TweenEvent te) => {
																										visible = false;
																										_facil.x = -200;
																										_dificil.x = 1100;
																									});
			
			_facil.IsActive = _normal.IsActive = _dificil.IsActive = false;
			
			Timer.TimedFunction(0.5f, () => {
								ScreenLock.LOCKED = false;
								});
		}
	}
}
