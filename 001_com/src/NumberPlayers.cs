/*
 * Shows a panel where the player picks one or two players: a background sprite holds a title, and
 * two buttons sit beside it. Clicking either button stores the count in GameManager.NumPlayers,
 * fades the panel out and dispatches ScreenControlEvent.PROXIMO so whatever listens can move to
 * the next screen. Width and height report the background's size, so layout depends on _back
 * existing first. Show and Hide both set ScreenLock.LOCKED while their tweens run and clear it
 * afterwards.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.system;
using com.branevia.screen;
using com.branevia.events;

public class NumberPlayers : GUIContainer
{
	GUISprite _back;
	GUISprite _text;
	ButtonSimple _play1,_play2;
	public bool isSelected;
	
	/// <summary>
	/// The getter reports the background's width, while the setter stores into the base, so a value
	/// assigned here is not what this getter returns.
	/// </summary>
	public override float width
	{
		get{return _back.width;}
		set {base.width = value;}
	}
	
	public override float height
	{
		get{return _back.height;}
		set{base.height = value;}
	}
	
	public NumberPlayers():base()
	{
		
		Initialize();
				
		stage.AddListener(GUIStageEventType.RESIZE,delegate(GUIBaseEvent be){
			
		});
	}
	
	void Initialize()
	{
		//_back
		_back = new GUISprite(RocknrollGUI.LoadTexture("back1_2"));
		AddChild(_back);		

		//_text
		_text = new GUISprite(RocknrollGUI.LoadTexture("text_num_player"));
		// Centres the title on the background; a 800-wide back and 400-wide title give x = 200.
		_text.x = (_back.width - _text.width) / 2;
		_text.y = 100;
		_back.AddChild(_text);
		
		//_play1
		
		_play1 = new ButtonSimple(RocknrollGUI.LoadTexture("1_player"),RocknrollGUI.LoadTexture("1_player_over"),RocknrollGUI.LoadTexture("1_player_over"));
		AddChild(_play1);
		
		//_play2
		
		_play2 = new ButtonSimple(RocknrollGUI.LoadTexture("2_player"),RocknrollGUI.LoadTexture("2_player_over"),RocknrollGUI.LoadTexture("2_player_over"));
		AddChild(_play2);
		
		// Runs only after _back is added and both buttons exist, because it reads width from _back
		// and sizes from the buttons.
		Positione();		
		_play1.AddListener(GUIMouseEventType.CLICK,delegate(GUIBaseEvent be){
			GameManager.NumPlayers = 1;
			Hide(false);
			Dispatch((int)ScreenControlEvent.PROXIMO, null);
		});	
		_play2.AddListener(GUIMouseEventType.CLICK,delegate(GUIBaseEvent be){
			GameManager.NumPlayers = 2;
			Hide(false);
			Dispatch((int)ScreenControlEvent.PROXIMO, null);
		});
	}
	
	void Positione()
	{
		// Places the buttons 130 either side of the centre; with width 800 and a 200-wide button,
		// _play1.x = 170 and _play2.x = 430, both computed from _play1's width.
		_play1.x = (width - _play1.width)/2 - 130;
		_play1.y = (_back.height - _play1.height)/2 + 20;
		
		_play2.x = (width - _play1.width)/2 + 130;
		_play2.y = _play1.y;
	}
	
	public void Hide(bool isNow)
	{
		// The instant branch zeroes alpha and title scale so a following Show can fade everything
		// in from nothing.
		if(isNow)
		{
			visible = false;
			_back.alpha = 0;
			_play1.alpha = 0;
			_play2.alpha = 0;
			_text.alpha = 0;
			_text.scaleY = 0;
		}else
		{
			// The lock stays on until the background tween finishes; its FINISH listener then
			// hides the panel and releases the lock.
			ScreenLock.LOCKED = true;
			ByteTween.Add(_text,"scaleY",0,0.5f,0,CubicEase.Out);
			ByteTween.Add(_play1,"alpha",0,0.5f,0,CubicEase.Out);
			ByteTween.Add(_play2,"alpha",0,0.5f,0,CubicEase.Out);
			ByteTween.Add(_back,"alpha",0,0.5f,1,CubicEase.Out).AddListener(TweenEventType.FINISH,delegate(TweenEvent te) {
				visible = false;
				ScreenLock.LOCKED = false;
			});
		}
	}
	
	public void Show()
	{
		ScreenLock.LOCKED = true;
		visible = true;
		ByteTween.Add(_back,"alpha",1,0.5f,0,CubicEase.Out).AddListener(TweenEventType.FINISH,delegate(TweenEvent te) {});
		ByteTween.Add(_text,"alpha",1,0.7f,0,CubicEase.Out);
		ByteTween.Add(_text,"scaleY",1,0.5f,0,CubicEase.Out);
		
		ByteTween.Add(_play1,"alpha",1,0.5f,0.5f,CubicEase.Out);
		ByteTween.Add(_play2,"alpha",1,0.5f,0.5f,CubicEase.Out);
		
		// The lock is released by this timer rather than by any tween's finish event.
		Timer.TimedFunction(0.6f,delegate(){
			ScreenLock.LOCKED = false;
		});
	}
}
