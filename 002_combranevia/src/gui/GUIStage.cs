/*
 * Singleton root of an immediate-mode GUI tree, drawn on each Unity GUI event. Display is the
 * entry point. On Layout events it only measures frame time. On every other event it checks for a
 * resize, resets shared per-pass state and the GL matrix, draws the tree, restores the matrix and
 * then handles input.
 */
using UnityEngine;
using com.branevia.math;
using com.branevia.events;
using com.branevia.system.collections.generic;

namespace com.branevia.gui
{
    public class GUIStage : GUIContainer
    {
        /// <summary>
        /// Created lazily by the stage getter; the constructor is private, so this stays the only
        /// instance.
        /// </summary>
        static private GUIStage		_stage;
        private float				_lastWidth;
        private float				_lastHeight;
        private Rect				_rect;
        static private float		_deltaTime;
        static private float		_time;

        static public GUIStage      stage {
            get {
                if (_stage == null)
                {
                    _stage = new GUIStage ();
                }
                return _stage;
            }
        }
        static public void Display()
        {
            if (Event.current.type == EventType.Layout)
            {
                // Timing is taken on Layout only, so deltaTime is the gap between two Layout
                // passes, not between single GUI events.
                _deltaTime = Time.time - _time;
                _time = Time.time;
                return;
            }
            stage.CheckResize ();
            stage.StartDisplay();
            stage.Draw ();
            stage.EndDisplay ();
            // Input runs last because the hit buffer, cleared in StartDisplay, is read only after
            // Draw has run.
            stage.ProcessInput ();
        }
        public float                mouseX {
            get {
                return Input.mousePosition.x;
            }
        }
        public float                mouseY {
            get {
                // Unity measures the mouse from the bottom edge; subtracting from the screen
                // height gives a top-down value, e.g. height 600 and y 100 give 500.
                return Screen.height - Input.mousePosition.y;
            }
        }
        public Vector2              mousePosition {
            get {
                return new Vector2 (mouseX, mouseY);
            }
        }
        public float                relativeMouseX {
            get {
                if (width > 0f)
                {
                    return mouseX / width;
                }
                return 0f;
            }
        }
        public float                relativeMouseY {
            get {
                if (height > 0f)
                {
                    return mouseY / height;
                }
                return 0f;
            }
        }
        public Vector2              relativeMousePosition {
            get {
                return new Vector2 (relativeMouseX, relativeMouseY);
            }
        }
        public override float       width {
            get {
                // Falls back to 1 when the screen reports zero size.
                if (Screen.width > 0)
                {
                    return Screen.width;
                }
                return 1f;
            }
        }

        public override float       height {
            get {
                if (Screen.height > 0)
                {
                    return Screen.height;
                }
                return 1f;
            }
        }
        public override Rect        rect {
            get {
                // Only the size is refreshed; x and y keep the zeros set in the constructor.
                _rect.width = Screen.width;
                _rect.height = Screen.height;
                return _rect;
            }
        }

        public bool                 fullScreen {
            get {
                return Screen.fullScreen;
            }
            set {
                Screen.fullScreen = value;
                // Only switching to full screen dispatches FULL_SCREEN; switching it off raises
                // nothing.
                if (value)
                {
                    _stage.Dispatch (GUIStageEventType.FULL_SCREEN);
                }
            }
        }
        public float                deltaTime {
            get {
                return _deltaTime;
            }
        }

        public int                  instanceCount {
            get {
                return GUIDisplayObject.instanceCount;
            }
        }

        private GUIStage() : base("$Stage")
        {
            _deltaTime = 0;
            _time = Time.time;
            _rect = new Rect (0f, 0f, Screen.width, Screen.height);

            // The hit buffer belongs to GUIInteractiveObject but is created here, so it exists
            // once the stage getter has run.
            GUIInteractiveObject._mouseHitBuffer = new XQueue<GUIInteractiveObject> ();
        }

        protected override void         Draw ()
        {
            base.Draw ();
        }
        private void                StartDisplay()
        {
            // Clears the shared draw state and mouse flags before any object draws in this pass.
            GUIDisplayObject.displayState = GUIDisplayObject.GUIState.none;
            GUIInteractiveObject._mouseUsed = false;
            GUIInteractiveObject._mouseHitBuffer.Clear ();

            GL.PushMatrix ();
            GL.LoadIdentity ();
        }

        private void                EndDisplay()
        {
            GL.PopMatrix ();
        }

        private void                ProcessInput()
        {
            InputUpdate ();
            int size = GUIInteractiveObject._mouseHitBuffer.Count;
            // Walks the hit buffer from the end, so the objects added last are handled first.
            for (int idx = size - 1; idx >= 0; idx--)
            {
                baseInputUpdate (GUIInteractiveObject._mouseHitBuffer [idx]);
            }
        }

        private void                CheckResize()
        {
            // _lastWidth and _lastHeight start at zero, so the first pass always dispatches
            // RESIZE, because width and height are never below 1.
            bool resized = Mathf.Abs (width - _lastWidth) > 0 || Mathf.Abs(height - _lastHeight) > 0;
            if (resized)
            {
                _stage.Dispatch (GUIStageEventType.RESIZE);
            }
            _lastWidth = width;
            _lastHeight = height;
        }
        /// <summary>
        /// Hides the integer-keyed base overload; stage event enums are cast to int.
        /// </summary>
        public new void AddListener(GUIStageEventType p_type, GUIEventHandler p_callback)
        {
            base.AddListener ((int)p_type, p_callback);
        }
        public new void Dispatch(GUIStageEventType p_event, params object[] p_args)
        {
            base.Dispatch ((int)p_event, p_args);
        }
    }
}
