/*
 * Stacks three sprites: Idle, Over (starting at alpha 0) and Down (starting hidden). Mouse events
 * come from the separate DummieForEvents sprite and are re-dispatched as ButtonEventType events,
 * with tweened crossfades between Idle and Over. The button's width and height are those of the
 * hit rectangle, not of the sprites.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.manager;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

namespace com.valnonex.buttons
{
public partial class Button : GUIContainer
{
		GUISprite 				Idle;
		GUISprite 				Over;
		GUISprite 				Down;
		GUISprite 				DummieForEvents;
		/// <summary>
		/// Hit area for mouse input. The width and height setters change it without moving or
		/// resizing DummieForEvents; only SurfaceDispatchMouseEvents and DebugMode do that.
		/// </summary>
		Rect					_surfaceDispatchMouseEvents;
		bool					_debugMode;
		
		/// <summary>
		/// When false, Idle stays fully visible under Over during hover. onOut still tweens Idle
		/// back to 1.
		/// </summary>
		public bool 			RemoveIdleOnOver = true;	
		public float 			TweenTime = 0.7f;
		public float			Delay;
		public TransitionHandler Transition = CubicEase.Out;		
		
		
		public Button(Texture2D mouse_idle, Texture2D mouse_over)
		{
				// Uses an empty 0x0 texture as the pressed image.
				AddButtons(mouse_idle, mouse_over, new Texture2D(0,0));
						
				InitSurface();
		}
		
		public Button(Texture2D mouse_idle, Texture2D mouse_over, Texture2D mouse_down)
		{
				AddButtons(mouse_idle, mouse_over, mouse_down);
						
				InitSurface();
		}
		
		public override float width {
			get{ return this._surfaceDispatchMouseEvents.width; }
			set{ _surfaceDispatchMouseEvents.width = value; }
		}
			
		public override float height {
			get{ return this._surfaceDispatchMouseEvents.height; }
			set{ _surfaceDispatchMouseEvents.height = value; }
		}	
		
		/// <summary>
		/// Requires DummieForEvents to exist, because UpdateSurface writes to it.
		/// </summary>
		public Rect SurfaceDispatchMouseEvents {
			get{ return this._surfaceDispatchMouseEvents; }
			set{
					_surfaceDispatchMouseEvents = value;
					UpdateSurface();
			}
		}
		
		
		/// <summary>
		/// Rebuilds the hit texture first and then repositions it. Like SurfaceDispatchMouseEvents,
		/// it requires DummieForEvents to exist.
		/// </summary>
		public bool DebugMode {
			get{ return this._debugMode; }
			set{
					_debugMode = value;
					SetColorSurface();
					UpdateSurface();
			}
		}
		
		
		
		
		private void AddButtons(Texture2D mouse_idle, Texture2D mouse_over, Texture2D mouse_down)
		{
				Idle = new GUISprite(mouse_idle);
				Idle.mouseEnabled = false;
				AddChild(Idle);
						
				Over = new GUISprite(mouse_over);
				Over.mouseEnabled = false;	
				// Only Idle shows at first. Down appears only between a press and a release.
				Over.alpha = 0;
				AddChild(Over);
				
				Down = new GUISprite(mouse_down);
				Down.mouseEnabled = false;	
				Down.visible = false;
				AddChild(Down);
		}
		
		
		private void SetColorSurface()
		{
			Texture2D tex;
			Color col;
			int i, j;
			

			// The rect's width and height must be whole numbers: a value such as 120.5 is
			// formatted with a decimal part, and int.Parse rejects it.
			tex = new Texture2D(int.Parse(_surfaceDispatchMouseEvents.width.ToString()), int.Parse(_surfaceDispatchMouseEvents.height.ToString()));
									
			// Black makes the hit area visible for debugging; clear keeps it invisible while it
			// still receives events.
			if(this._debugMode)
				col = Color.black;	
			else
				col = Color.clear;		
			
			for(i=0; i<tex.width; i++)
				for(j=0; j<tex.height; j++)
					tex.SetPixel(i, j, col);
			
			// Pixels set with SetPixel are not used until Apply uploads them.
			tex.Apply();
			
			DummieForEvents.texture = tex;						
		}
		
		
		
		
		private void UpdateSurface()
		{
					Debug.Log("UpdateSurface");
					// Places the event sprite at the rect's top-left corner and stretches it to
					// the rect's size.
					DummieForEvents.y = _surfaceDispatchMouseEvents.yMin;
					DummieForEvents.x = _surfaceDispatchMouseEvents.xMin;
					DummieForEvents.size = new Vector2(_surfaceDispatchMouseEvents.width, _surfaceDispatchMouseEvents.height);
		}
		
		
		
		
		/// <summary>
		/// Relays six mouse event types from the hit sprite to the matching button handlers.
		/// </summary>
		private void AddListeners()
		{			
				DummieForEvents.AddListener(GUIMouseEventType.CLICK, 	onClick);
				DummieForEvents.AddListener(GUIMouseEventType.DOUBLE_CLICK, 	onDoubleClick);
				DummieForEvents.AddListener(GUIMouseEventType.OVER, 	onOver);
				DummieForEvents.AddListener(GUIMouseEventType.OUT, 		onOut);
				DummieForEvents.AddListener(GUIMouseEventType.DOWN, 		onDown);
				DummieForEvents.AddListener(GUIMouseEventType.UP, 		onUp);
		}
		
		private void onDoubleClick (GUIBaseEvent be)
		{
			this.Dispatch(ButtonEventType.DOUBLE_CLICK);
		}
		
		
		private void onClick (GUIBaseEvent be)
		{
			this.Dispatch(ButtonEventType.CLICK);
		}	
		
		
		private void onDown(GUIBaseEvent be)
		{
				Down.visible = true;				
				Debug.Log("Down");
				
				this.Dispatch(ButtonEventType.DOWN);
		}
		
		private void onUp(GUIBaseEvent be)
		{
				Down.visible = false;		
				Debug.Log("Up");
				
				this.Dispatch(ButtonEventType.UP);
		}
		
		private void onOver(GUIBaseEvent be)
		{
				// Both tweens use the same time, delay and easing, so Idle fades out while Over
				// fades in.
				if(RemoveIdleOnOver)
						ByteTween.Add(Idle,"alpha", 0f, TweenTime, Delay, Transition);
				
				ByteTween.Add(Over,"alpha", 1f, TweenTime, Delay, Transition);				
				Debug.Log("Over");
				
				this.Dispatch(ButtonEventType.OVER);
		}
		
		private void onOut(GUIBaseEvent be)
		{				
				// Reverses the hover fades, always bringing Idle back to full alpha.
				ByteTween.Add(Over,"alpha", 0f, TweenTime, Delay, Transition);				
			
				ByteTween.Add(Idle,"alpha", 1f, TweenTime, Delay, Transition);	
				
				Debug.Log("Out");
				
				this.Dispatch(ButtonEventType.OUT);
		}
		
		
		public void Show()
		{		
				// Fades the whole button to alpha 1 without the hover Delay, and dispatches
				// FINISH_SHOWING when the tween completes.
				ByteTween.Add(this,"alpha", 1f, TweenTime, 0, Transition).AddListener(TweenEventType.COMPLETE, FinishShowing);			
		}
		
		private void FinishShowing(TweenEvent te)
		{
				this.Dispatch(ButtonEventType.FINISH_SHOWING);			
		}
		
		
		public void Hide()
		{
				// Fades to alpha -0.01 without the hover Delay, and dispatches FINISH_HIDING when
				// the tween completes.
				ByteTween.Add(this,"alpha", -0.01f, TweenTime, 0, Transition).AddListener(TweenEventType.COMPLETE, FinishAnimation);
		}
		
		private void FinishAnimation(TweenEvent te)
		{
				this.Dispatch(ButtonEventType.FINISH_HIDING);
		}
}
}
