/*
 * A quality choice panel with three buttons that set GameManager.Qualidade to 3, 2 or 1, fade the
 * panel out and dispatch ScreenControlEvent.PROXIMO. Show fades the background in, and after 0.4
 * seconds fades the buttons in, slides the outer two into place and grows the title vertically.
 * ScreenLock is held throughout. Hide either resets everything at once or fades it out, and both
 * paths move the outer buttons off-screen so the next Show slides them in again.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.system;
using com.branevia.screen;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

class SelectQuality: GUIContainer{
	private GUISprite _title;
	private GUISprite _back;
	private ButtonComplete _alta;
	private ButtonComplete _baixa;
	private ButtonComplete _media;
	
	public bool isSelected = false;
	

	public SelectQuality(){
		Init ();
	}
	
	/// <summary>
	/// The size is the background's, and the centring in Positione and Show relies on it. Setting
	/// the size writes to the base instead.
	/// </summary>
	public override float width{
		get{
			return _back.width;
		}
		set{
			base.width = value;
		}
	}
	
	public override float height{
		get{
			return _back.height;
		}
		set{
			base.height = value;
		}
	}
	
	
	private void Init(){
		_back = new GUISprite(RocknrollGUI.LoadTexture("back1_2"));
		
		AddChild(_back);
		
		_title = new GUISprite(RocknrollGUI.LoadTexture("text_qualidade"));
		
		AddChild(_title);
		
		_alta = new ButtonComplete(RocknrollGUI.LoadTexture("qualidade_alta"), RocknrollGUI.LoadTexture("qualidade_alta_over"),RocknrollGUI.LoadTexture("qualidade_alta_over"));
		
		AddChild(_alta);
		
		_media = new ButtonComplete(RocknrollGUI.LoadTexture("qualidade_media"), RocknrollGUI.LoadTexture("qualidade_media_over"),RocknrollGUI.LoadTexture("qualidade_media_over"));
		
		AddChild(_media);
		
		_baixa = new ButtonComplete(RocknrollGUI.LoadTexture("qualidade_baixa"), RocknrollGUI.LoadTexture("qualidade_baixa_over"),RocknrollGUI.LoadTexture("qualidade_baixa_over"));
		
		AddChild(_baixa);
		
		Positione();
		
		_alta.AddListener(GUIMouseEventType.CLICK,delegate(GUIBaseEvent be) {
			GameManager.Qualidade = 3;
			Hide(false);
			Dispatch((int)ScreenControlEvent.PROXIMO);
			
		});
		
		_media.AddListener(GUIMouseEventType.CLICK,delegate(GUIBaseEvent be) {
			GameManager.Qualidade = 2;
			Hide(false);
			Dispatch((int)ScreenControlEvent.PROXIMO,10);
			
		});
		
		_baixa.AddListener(GUIMouseEventType.CLICK,delegate(GUIBaseEvent be) {
			GameManager.Qualidade = 1;
			Hide(false);
			Dispatch((int)ScreenControlEvent.PROXIMO);
		});
		
	}
	
	
	private void Positione(){
		_title.x = (_back.width - _title.width)/2;
		_title.y = 100;
		
		// The high-quality button sits 165 units right of centre and the low one 165 left, with
		// medium centred between them.
		_alta.x = (_back.width - _alta.width)/2 + 165;
		_alta.y = 200;
		
		_media.x = (_back.width - _media.width)/2;
		_media.y = _alta.y;
			
		_baixa.x = (_back.width - _baixa.width)/2 - 165;
		_baixa.y = _alta.y;
		
		
	}
	
	public void Show(){
		// The lock lasts 1 second, which matches the 0.4 second delay plus the 0.6 second slide.
		ScreenLock.LOCKED = true;
		visible = true;
		ByteTween.Add(_back,"alpha",1,0.6f,0,CubicEase.Out);
		
		
		// The delay lets the background fade mostly in before the buttons appear.
		Timer.TimedFunction(0.4f,delegate() {
			ByteTween.Add(_alta,"alpha",1.0f,0.3f,0,CubicEase.In);
			ByteTween.Add(_alta,"x",(_back.width - _alta.width)/2 + 165  ,0.6f,0f,CubicEase.Out);
			
			ByteTween.Add(_media,"alpha",1.0f,0.3f,0,CubicEase.In);
			
			ByteTween.Add(_baixa,"alpha",1.0f,0.3f,0,CubicEase.In);
			ByteTween.Add(_baixa,"x",(_back.width - _baixa.width)/2 - 165  ,0.6f,0f,CubicEase.Out);
			
			ByteTween.Add(_title,"scaleY",1.0f,0.4f,0f,CubicEase.In);
		});
		
		
		Timer.TimedFunction(1.0f,delegate() {
			ScreenLock.LOCKED = false;
		});
	}
	
	public void Hide(bool isNow){
		
		
		if(isNow){
			visible = false;
			
			_alta.alpha = 0;
			// These positions put the outer buttons just past the right and left edges of the
			// stage. Show's tweens bring them back from there.
			_alta.x = stage.width + 200;
			_media.alpha = 0;
			_baixa.alpha = 0;
			_baixa.x = -200;
			
			_back.alpha = 0;
			
			_title.scaleY = 0;
			
		}else{
			// The lock is released only in the background tween's completion handler, which also
			// hides the panel and resets the outer buttons.
			ScreenLock.LOCKED = true;
			ByteTween.Add(_alta,"alpha",0,0.5f,0,CubicEase.Out);
			ByteTween.Add(_media,"alpha",0,0.5f,0,CubicEase.Out);
			ByteTween.Add(_baixa,"alpha",0,0.5f,0,CubicEase.Out);
			ByteTween.Add(_back,"alpha",0,0.5f,0,CubicEase.Out).AddListener(TweenEventType.UPDATE_COMPLETE,delegate(TweenEvent te) {
				visible = false;
				_alta.x = stage.width + 200;
				_baixa.x = -200 ;
				ScreenLock.LOCKED = false;
			});
			ByteTween.Add(_title,"scaleY",0,0.5f,0,CubicEase.Out);
		}
		
		_alta.IsActive = false;
		_media.IsActive = false;
		_baixa.IsActive = false;
		
	}
}
