/*
 * Turns raw Unity mouse input into GUI mouse events for each object through a per-object state
 * machine. In Update, an object registers in the shared _mouseHitBuffer when its own mouse flag
 * and the flag narrowed by enclosing PushState calls are both on, and it has a texture, is a
 * GUITextField or is a GUIBitmap with a texture. InputUpdate then hit-tests the pointer inside the
 * viewport captured in Update and lets the first hovered object claim the pointer through the
 * static _mouseUsed flag. It then reads the button and advances RunMouseFSM by one step, which
 * dispatches over, out, down, hold, up, click, wheel and move events.
 */
using UnityEngine;

using com.branevia.events;
using com.branevia.motion.tween;
using com.branevia.system.collections.generic;

namespace com.branevia.gui {
	public class GUIInteractiveObject : GUIDisplayObject {
	
		//-----------------------------Protected
		protected static XQueue<GUIInteractiveObject> 	_mouseHitBuffer;
		/// <summary>
		/// Set once a non-stage object claims the pointer; later InputUpdate calls then leave their
		/// objects unhovered.
		/// </summary>
		protected static bool 							_mouseUsed;
		
		//---------------------------Private/Static
		private static bool _hierarchyMouseEnabled = true;
		private static bool _firstMouse = true;
		
		//-----------------------------------Enums
		protected enum MouseState {
		
			/// <summary>
			/// D_ states follow a pointer that arrived with the button already held; H_ states
			/// follow a press that began over this object.
			/// </summary>
			IDLE, OVER, STAY, OUT, 
			DOWN, H_STAY, H_OUT, 
			CLICK, UP,
			D_IDLE, D_OVER, D_STAY, D_UP
		}

		//-------------------------------Private
		private bool 				_mouseEnabled;
		/// <summary>
		/// Saved copy of the static _hierarchyMouseEnabled, restored by PopState.
		/// </summary>
		private bool 				_stateMouseEnabled = true;
		private MouseState 			_mouseState;
		private Rect 				_inputViewport;
		private bool 				_isOwner;
		private bool 				_isMouseDown;
		private bool 				_isMouseOver;
		private float 				_lastClickTime;
		/// <summary>
		/// Seconds allowed between clicks for a double click; nothing here sets it, so while it
		/// stays 0 a double click needs two clicks with the same Time.time.
		/// </summary>
		public 	float 				doubleClickTime;
		public 	float 				wheelDelta;

		//---------------------------------Getters
		public virtual bool mouseEnabled { 

			get 	{
				
				return _mouseEnabled;
			}
			set 	{
				
				_mouseEnabled = value;
			}
		}

		private bool mouseDown {
			
			get {
				
				bool mouse_is_down = Input.GetKey(KeyCode.Mouse0);

				if(!mouse_is_down) {
					
					return false;
				}
				
				// Until the first fresh press, only the press frame counts, because GetKeyDown is
				// true just on that frame; GetMouseButtonDown clears the latch on that frame, so
				// later calls report the held state.
				if(_firstMouse) {
					
					_firstMouse = !Input.GetMouseButtonDown(0);
					
					return Input.GetKeyDown(KeyCode.Mouse0);
				}
				
				return true;
			}
		}
		
		//-----------------------------------------
		protected override void PushState() {
			
			base.PushState();
			
			// Saves the enclosing value and narrows it, so objects handled before the matching
			// PopState see mouse input enabled only if this object and every enclosing pushed
			// object enable it.
			_stateMouseEnabled = _hierarchyMouseEnabled;
			_hierarchyMouseEnabled = _mouseEnabled && _hierarchyMouseEnabled;
		}
		protected override void PopState() {
			
			base.PopState();
			
			_hierarchyMouseEnabled = _stateMouseEnabled;
		}
		
		private void CheckWheel() {
			
			// The axis is scaled by 10, so a reading of 0.1 gives a wheelDelta of 1; MOUSE_WHEEL
			// fires only for a nonzero reading.
			if(Mathf.Abs(wheelDelta = Input.GetAxis("Mouse ScrollWheel") * 10) > 0) {
				
				Dispatch(GUIMouseEventType.MOUSE_WHEEL);
			}
		}
		
		private void CheckMove() {
			
			// Dispatches at most one MOUSE_MOVE per call, even when both axes moved.
			if(Mathf.Abs(Input.GetAxis("Mouse X")) > 0) {
					
			Dispatch(GUIMouseEventType.MOUSE_MOVE);
			} 
			else if(Mathf.Abs(Input.GetAxis("Mouse Y")) > 0) {

				Dispatch(GUIMouseEventType.MOUSE_MOVE);
			}
		}

		//---------------------------------Runners
		private void RunMouseFSM() {
			
			// Each call makes one transition, so an entry state such as OVER or DOWN dispatches
			// its event on the call after its condition was seen.
			switch(_mouseState) {
			
				case MouseState.IDLE : {
					
					// A button already down when the pointer arrives leads into the D_ branch,
					// which can dispatch MOUSE_UP but has no click state.
					if(_isMouseDown) 	_mouseState = MouseState.D_IDLE;
					else if(_isMouseOver) 	_mouseState = MouseState.OVER;
					
					break;
				}
				case MouseState.OVER : {
					
					Dispatch(GUIMouseEventType.MOUSE_OVER);
					
					_mouseState = MouseState.STAY;
					break;
				}
				case MouseState.STAY : {
					
					Dispatch(GUIMouseEventType.MOUSE_STAY);
					
					CheckWheel();
					CheckMove();
					
					if(!_isMouseOver) 		_mouseState = MouseState.OUT;
					else if(_isMouseDown) 	_mouseState = MouseState.DOWN;
					
					break;
				}
				case MouseState.DOWN : {
					
					Dispatch(GUIMouseEventType.MOUSE_DOWN);
					
					_mouseState = MouseState.H_STAY;
					break;
				}
				case MouseState.OUT : {
					
					Dispatch(GUIMouseEventType.MOUSE_OUT);

					_mouseState = MouseState.IDLE;
					break;
				}
				case MouseState.H_STAY : {
					
					Dispatch(GUIMouseEventType.MOUSE_STAY);
					Dispatch(GUIMouseEventType.MOUSE_HOLD);
					
					CheckWheel();
					CheckMove();
					
					// Leaving while the button is held ends the press without a click; releasing
					// while still over goes to CLICK.
					if(!_isMouseOver) 		_mouseState = MouseState.H_OUT;
					else if(!_isMouseDown) 	_mouseState = MouseState.CLICK;
					
					break;
				}
				case MouseState.H_OUT : {

					Dispatch(GUIMouseEventType.MOUSE_UP);
					Dispatch(GUIMouseEventType.MOUSE_OUT);

					_mouseState = MouseState.IDLE;
					break;
				}
				case MouseState.CLICK: {
					
					Dispatch(GUIMouseEventType.MOUSE_UP);
					Dispatch(GUIMouseEventType.MOUSE_CLICK);
					
					// With doubleClickTime 0.3, a last click at 10.0 s and this one at 10.25 s
					// adds MOUSE_DOUBLE_CLICK; _lastClickTime is updated only afterwards, so the
					// test compares against the previous click.
					if((Time.time - _lastClickTime) <= doubleClickTime) {
					
					Dispatch(GUIMouseEventType.MOUSE_DOUBLE_CLICK);
					}
					
					_lastClickTime = Time.time;

					_mouseState = MouseState.STAY;
					break;
				}
				case MouseState.UP : {
					
					Dispatch(GUIMouseEventType.MOUSE_UP);

					_mouseState = MouseState.IDLE;
					break;
				}
				case MouseState.D_IDLE : {
					
					if(!_isMouseDown) 		_mouseState = MouseState.IDLE;
					else if(_isMouseOver) 	_mouseState = MouseState.D_OVER;
					
					break;
				}
				case MouseState.D_OVER : {
					
					Dispatch(GUIMouseEventType.MOUSE_OVER);
					
					_mouseState = MouseState.D_STAY;
					break;
				}
				case MouseState.D_STAY : {
					
					Dispatch(GUIMouseEventType.MOUSE_STAY);
					
					CheckWheel();
					CheckMove();
					
					if(!_isMouseDown) 		_mouseState = MouseState.D_UP;
					else if(!_isMouseOver) 	_mouseState = MouseState.OUT;
					
					break;
				}
				case MouseState.D_UP : {
					
					Dispatch(GUIMouseEventType.MOUSE_UP);
			
					_mouseState = MouseState.STAY;
					break;
				}
			}
		}
		
		//------------Calls base method for avoiding code duplication.
		protected void baseInputUpdate(GUIInteractiveObject p_element) {
			
			// C# lets a derived class call the protected InputUpdate only through its own type, so
			// this helper lets subclasses run it on any GUIInteractiveObject.
			p_element.InputUpdate();
		}
		
		protected override void Update() {
			
			//-------------------------Update Mouse
			_inputViewport = displayState.viewPort;
			
			// The viewport stored above is what InputUpdate later tests against; only
			// mouse-enabled objects that draw a texture, text field or bitmap texture join the hit
			// buffer.
			if(_mouseEnabled && _hierarchyMouseEnabled) {
				
				if(texture != null) {
					
					_mouseHitBuffer.Add(this);
				}
				else if(this is GUITextField) {
					
					_mouseHitBuffer.Add(this);
				}
				else if(this is GUIBitmap && ((GUIBitmap)this).texture != null) {
					
					_mouseHitBuffer.Add(this);
				}
			}
			
			//-------------------------Calls base method
			base.Update();
		}

		//-------------------------------Internal
		protected void InputUpdate() {
			
			bool is_stage = (this is GUIStage);

			// Makes the stage mouse position relative to the viewport: a viewport at (100, 50)
			// sized 200 by 100 and a mouse at (150, 80) give (50, 30), which is inside; the stage
			// counts as inside wherever the mouse is.
			Vector2 mouse = stage.mousePosition - new Vector2(_inputViewport.x, _inputViewport.y);

			float width = _inputViewport.width;
			float height = _inputViewport.height;
			
			bool mouse_in_limits = ((mouse.x >= 0 && mouse.x <= width && mouse.y >= 0 && mouse.y <= height)? true : is_stage);
			
			_isOwner = false;
			_isMouseOver = (mouse_in_limits && LocalHitTest(mousePosition));

			// The first hovered object to reach this while _mouseUsed is false becomes owner; the
			// stage owns without setting _mouseUsed, so it blocks no one, and every non-owner
			// except the stage loses its hover.
			if(_isMouseOver && (!_mouseUsed)) {
				
				_mouseUsed = !is_stage;
				_isOwner = true;
			}

			_isMouseOver = (_isMouseOver && (_isOwner? true : is_stage));
			
			_isMouseDown = mouseDown;
			
			RunMouseFSM();
		}
		
		//-------------------------------Free
		public void AddListener(GUIMouseEventType p_mouse_event, GUIEventHandler p_callback) {
			
			// These overloads cast the mouse enum to the int key that the base listener methods
			// take.
			AddListener((int)p_mouse_event, p_callback);
		}
		
		public void RemoveListener(GUIMouseEventType p_mouse_event, GUIEventHandler p_callback) {
			
			RemoveListener((int)p_mouse_event, p_callback);
		}
		
		public void Dispatch(GUIMouseEventType p_mouse_event, params object[] p_args) {
			
			Dispatch((int)p_mouse_event, p_args);
		}
		
		public void RemoveAllListeners(GUIMouseEventType p_mouse_event) {
			
			RemoveAllListeners((int)p_mouse_event);
		}
		
		public bool HasListener(GUIMouseEventType p_mouse_event) {
			
			return HasListener((int)p_mouse_event);
		}
		
		//------------------------Constructor & Destructor
		public GUIInteractiveObject() : this(GUIDisplayObject.defaultName) {}

		public GUIInteractiveObject(string p_name) : base(p_name) {

			// A new object starts idle, unhovered, released and mouse-enabled.
			_isMouseDown = false;
			_isMouseOver = false;

			_mouseState = MouseState.IDLE;
			_mouseEnabled = true;
		}
	}
}
