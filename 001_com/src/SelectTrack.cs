/*
 * Composes the track-selection screen from a title, the Tracks list, a TrackInfo panel, an Asset3D
 * panel and a black fade sprite, and drives their transitions together. Show sets Asset3D.isPista,
 * animates the children in, fades the black sprite from opaque to clear and disables every
 * non-null entry of RocknrollGUI.LightsCar. Hide reverses this and re-enables those entries. Both
 * hold ScreenLock.LOCKED for one second.
 */
using UnityEngine;

using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.system;
using com.branevia.screen;

public class SelectTrack : GUIContainer
{
	public Tracks _tracks;
	GUISprite	_back;
	GUISprite _title;
	TrackInfo _trackInfo;
	Asset3D _pista3D;
	GUISprite _fade;
	Texture2D _fadeText;
	
	
	public SelectTrack() : base()
	{
		Init();
	}	
	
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
		_back = new GUISprite(RocknrollGUI.LoadTexture("backSelectTrack"));
		
		_title = new GUISprite(RocknrollGUI.LoadTexture("text_select_track"));
		// The title is centred on the background's width at y 100, the same layout SelectNivel
		// uses.
		_title.x = (_back.width - _title.width)/2;
		_title.y = 100;
		AddChild(_title);
		
		_tracks = new Tracks();
		AddChild(_tracks);
		
		_trackInfo = new TrackInfo();
		AddChild(_trackInfo);
		
		_pista3D = new Asset3D(RocknrollGUI.CamCar);
		AddChild(_pista3D);	
		
		_fadeText = RocknrollGUI.LoadTexture("blackBackground");
		_fade = new GUISprite(_fadeText);
		AddChild (_fade);
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
	public void Hide(bool isNow)
	{
		ScreenLock.LOCKED = true;
		
		Asset3D.isPista = false;
		
		if(isNow)
		{
			visible = false;
			_back.alpha = 0;
			_tracks.Hide(true);
			_trackInfo.Hide(true);
			_title.scaleY = 0;
			// The fade is left opaque but hidden, so the next Show starts its fade-out from fully
			// black.
			_fade.alpha = 1;
			_fade.visible = false;
			_pista3D.Hide(true);
			
			for(int i=0 ; i<RocknrollGUI.LightsCar.Length ; i++)
				if(RocknrollGUI.LightsCar[i] != null)
					RocknrollGUI.LightsCar[i].enabled = true;
		}
		else
		{
			_pista3D.Hide(false);
			_tracks.Hide(false);
			_trackInfo.Hide(false);
			ByteTween.Add<float> (_title, "scaleY", 0, 0.5f, 0, CubicEase.Out);
			_fade.visible = true;
			(ByteTween.Add<float> (_fade, "alpha", 1, 0.5f, 0, CubicEase.Out)).AddListener(TweenEventType.COMPLETE, (TweenEvent te) => {	
													_fade.visible = false;
													visible = false;
													for(int i=0 ; i<RocknrollGUI.LightsCar.Length ; i++)
														if(RocknrollGUI.LightsCar[i] != null)
															RocknrollGUI.LightsCar[i].enabled = true;
													});
		}
		// In both branches the lock is released after one second, longer than the 0.5 s tweens
		// started in Hide.
		Timer.TimedFunction(1, () => {
						   		ScreenLock.LOCKED = false;
						   });
	}
	
	public void Show()
	{
		ScreenLock.LOCKED = true;
		
		Asset3D.isPista = true;
		
		visible = true;
		_pista3D.Show();
		_tracks.Show();
		_trackInfo.Show();
		ByteTween.Add<float> (_title, "scaleY", 1, 0.5f, 0, CubicEase.Out);
		_fade.visible = true;
		(ByteTween.Add<float> (_fade, "alpha", 0, 0.6f, 0, CubicEase.Out)).AddListener(TweenEventType.COMPLETE, (TweenEvent te) => {	
												_fade.visible = false;
												});
		// Lights are switched off while the screen is shown; null slots in the array are skipped
		// here and in Hide.
		for(int i=0 ; i<RocknrollGUI.LightsCar.Length ; i++)
			if(RocknrollGUI.LightsCar[i] != null)
				RocknrollGUI.LightsCar[i].enabled = false;
		
		Timer.TimedFunction(1, () => {
						   		ScreenLock.LOCKED = false;
						   });
	}
}
