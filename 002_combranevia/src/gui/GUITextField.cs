/*
 * Text element of the GUI tree. It draws a label, a read-only area, an editable area or a password
 * field, and raises erase, change and enter events by comparing the drawn text with the text from
 * before. The text lives in _text and in a shared GUIContent used for both drawing and measuring.
 * Size changes go through UpdateAutoSize, which can resize the field to fit its text. PushState
 * and PopState bracket drawing: they swap this field's cursor and selection settings into the
 * global GUI skin, restore the old ones afterwards, and add a pixel matrix when masked.
 */
using System;
using UnityEngine;

using com.branevia.math;
using com.branevia.events;    


namespace com.branevia.gui
{
    public class GUITextField : GUIInteractiveObject
    {
        /// <summary>
        /// Holds the global skin's cursor and selection settings as PushState found them, so
        /// PopState can restore them.
        /// </summary>
        protected struct    TextFieldState {
            public XColor   cursorColor;
            public XColor   selectionColor;
            public float    cursorFlashSpeed;
        }
        protected static string     defaultName {
            get {
                // Appends the current display-object count, so default names differ between
                // instances made at different counts.
                return "$TextField" + GUIDisplayObject.instanceCount;
            }
        }

        private int                 _maxLength;
        private string              _lastText;
        private string              _text;

        private TextFieldType       _type;
        private TextFieldAutoSize   _autoSize;

        private char                _passwordChar;
        private RectGuide           _margin;

        private TextFieldState      currentTextFieldState;

        private float               _cursorFlashSpeed;
        private XColor              _cursorColor;
        private XColor              _selectionColor;

        private GUIContent          _content;


        public virtual int      maxLength {
            get {
                return _maxLength;
            }
            set {
                _maxLength = value;
                UpdateAutoSize ();
            }
        }
        public virtual string   lastText {
            get {
                return _lastText;
            }
        }

        public virtual string   text {
            get {
                return _text;
            }
            set {
                // Keeping the old value in _lastText lets Draw notice a change made in code as
                // well; the next Draw dispatches TEXT_FIELD_CHANGE for it.
                _lastText = _text;
                _text = _content.text = value;
                UpdateAutoSize ();
            }
        }

        public virtual char     lastChar {
            get {
                if (text.Length > 0)
                {
                    return text [text.Length - 1];
                }
                // Returns the null character when the text is empty.
                return '\0';

            }
        }

        public virtual bool     singleLine {
            get {
                return !style.wordWrap;
            }
            set {
                style.wordWrap = !value;
                UpdateAutoSize ();
            }
        }
        public virtual TextFieldType    type {
            get {
                return _type;
            }
            set {
                _type = value;
            }
        }
        public virtual TextFieldAutoSize    autoSize {
            get {
                return _autoSize;
            }
            set {
                _autoSize = value;
                UpdateAutoSize ();
            }
        }

        public virtual char     passwordChar {
            get {
                return _passwordChar;
            }
            set {
                _passwordChar = value;
            }
        }

        public virtual TextFieldAligment    aligment {
            get {
                // A plain cast, so TextFieldAligment values must match TextAnchor's numeric
                // values.
                return (TextFieldAligment)style.alignment;
            }
            set {
                style.alignment = (TextAnchor)value;
            }
        }

        public virtual Font         font {
            get {
                return style.font;
            }
            set {
                style.font = value;
                UpdateAutoSize ();
            }
        }

        public int              marginLeft {
            get {
                return _margin.left;
            }
            set {
                // Each margin is copied into the style padding, which GUIStyle uses when drawing.
                _margin.left = style.padding.left = value;
            }
        }
        public int              marginRight {
            get {
                return _margin.right;
            }
            set {
                _margin.right = style.padding.right = value;
            }
        }
        public int              marginTop {
            get {
                return _margin.top;
            }
            set {
                _margin.top = style.padding.top = value;
            }
        }
        public int              marginBottom {
            get {
                return _margin.bottom;
            }
            set {
                _margin.bottom = style.padding.bottom = value;
            }
        }
        public virtual RectGuide    margin {
            get {
                return _margin;
            }
            set {
                _margin.left = style.padding.left = value.left;
                _margin.right = style.padding.right = value.right;
                _margin.top = style.padding.top = value.top;
                _margin.bottom = style.padding.bottom = value.bottom;
            }
        }

        public virtual float    cursorFlashSpeed {
            get {
                return _cursorFlashSpeed;
            }
            set {
                _cursorFlashSpeed = value;
            }
        }

        public virtual XColor   cursorColor {
            get {
                return _cursorColor;
            }
            set {
                _cursorColor = value;
                // Whatever alpha was given is replaced by the object's own alpha.
                _cursorColor.a = alpha;
            }
        }

        public virtual XColor   selectionColor {
            get {
                return _selectionColor;
            }
            set {
                _selectionColor = value;
                _selectionColor.a = alpha;
            }
        }


        public override Texture2D   texture {
            get {
                return style.normal.background;
            }
            set {
                style.normal.background = value;
            }
        }

        public override float       height {
            get {
                return base.height;
            }
            set {
                // UpdateAutoSize runs after the assignment and can overwrite it: with autoSize
                // WIDTH, setting width to 200 leaves the measured text width instead.
                base.height = value;
                UpdateAutoSize ();
            }
        }
        public override float       width {
            get {
                return base.width;
            }
            set
            {
                base.width = value;
                UpdateAutoSize ();
            }
        }

        /// <summary>
        /// Measures one line at a time by putting it briefly in the shared content, then puts the
        /// full text back.
        /// </summary>
        public float            textWidth {
            get {

                // Measures as zero when there is no style or content yet, or when the text is
                // empty.
                if (style == null) return 0f;
                if (_content == null) return 0f;
                if (text == "") return 0f;

                float   result = 0f;
                float   smin, smax;

                //-----------------------------------------------------------------------
                string          prev_text = text;
                // Each line is measured on its own, and the larger of its min and max widths is
                // kept; lines "ab" and "cdef" measure as the width of "cdef".
                string[]        lines = prev_text.Split ('\n');
                int             count = lines.Length;
                for (int i = 0; i < count; i++) {
                    _content.text = lines[i];
                    style.CalcMinMaxWidth (_content, out smin, out smax);
                    result = Mathf.Max(result, Mathf.Max(smin, smax));
                }
                //-----------------------------------------------------------------------
                _text       = _content.text = prev_text;
                return result;
            }
        }
        public float            textHeight {
            get {
                float       result = 0f;

                if (style == null) return 0f;
                if (_content == null) return 0f;

                //-----------------------------------------------------------------------
                string          prev_text = text;
                // Unlike textWidth, empty text still gives one empty line here, and the line
                // heights are summed at the current width.
                string[]        lines = prev_text.Split ('\n');
                int             count = lines.Length;
                for (int i = 0; i < count; i++) {
                    _content.text = lines[i];
                    result += style.CalcHeight (_content, width);
                }
                //-----------------------------------------------------------------------
                _text       = _content.text = prev_text;
                // Never less than one line height, which is 0 before the object has started.
                return Mathf.Max(lineHeight, result);
            }
        }

        public virtual float    lineHeight {
            get {
                if (style == null) return 0f;
                // Returns 0 until _hasStarted is set.
                if (!_hasStarted) return 0f;
                return style.lineHeight;
            }
        }


        /// <summary>
        /// Routes the object's current color to the text color of the normal style.
        /// </summary>
        protected override Color    currentColor {
            set {
                style.normal.textColor = value;
            }
        }

        /// <summary>
        /// Writes base.width and base.height directly; this class's overrides would call
        /// UpdateAutoSize again from within itself without end.
        /// </summary>
        void    UpdateAutoSize()
        {
            switch (_autoSize)
            {
                case TextFieldAutoSize.WIDTH:
                    base.width = textWidth;
                break;
                case TextFieldAutoSize.HEIGHT:
                    base.height = textHeight;
                break;
                case TextFieldAutoSize.ALL:
                    base.width = textWidth;
                    base.height = textHeight;
                break;
                case TextFieldAutoSize.NONE:
                break;
            }
        }
        protected override void                 Draw()
        {
            Rect    guiRect = rect;
            // The screen position comes from the GL modelview translation divided by its scale,
            // e.g. m03 100 with m00 2 gives x 50; identity is then loaded for the GUI call and
            // popped afterwards.
            float   x = GL.modelview.m03 / GL.modelview.m00;
            float   y = GL.modelview.m13 / GL.modelview.m11;
            guiRect.x = x;
            guiRect.y = y;
            GL.PushMatrix ();
            GL.LoadIdentity ();


            switch (_type)
            {
            case TextFieldType.DYNAMIC:
                GUI.Label(guiRect, text, style);
                break;
            case TextFieldType.SELECTABLE:
                // The returned text is thrown away, so edits in a SELECTABLE field do not stick.
                GUI.TextArea ( guiRect, text, _maxLength, style);
                break;
            case TextFieldType.INPUT:
                // Assigning through the text setter moves the old text into _lastText, which the
                // check below compares against.
                text = GUI.TextArea (guiRect, text, _maxLength, style);
                break;
            case TextFieldType.PASSWORD:
                text = GUI.PasswordField (guiRect, text, _passwordChar, _maxLength, style);
                break;
            }
            //-------------------------------------------------------------
            if (_lastText != text)
            {
                // A shorter text dispatches TEXT_FIELD_ERASE before TEXT_FIELD_CHANGE, e.g. going
                // from "abc" to "ab".
                if (text.Length < _lastText.Length)
                {
                    Dispatch (GUITextEventType.TEXT_FIELD_ERASE);
                }
                Dispatch (GUITextEventType.TEXT_FIELD_CHANGE);
                if (text.Length > 0)
                {
                    // Enter is reported only for a non-empty, single-line field during a Return
                    // key-down event.
                    if (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return && singleLine)
                    {
                        Dispatch (GUITextEventType.TEXT_FIELD_ENTER_PRESS);
                    }
                }
                // Syncing _lastText stops the same change from being dispatched again on the next
                // pass.
                _lastText = text;
            }
            GL.PopMatrix ();
            base.Draw ();
        }


        protected override void                             PushState()
        {
            base.PushState ();
            // Saves the skin's settings before overwriting them with this field's; PopState puts
            // them back.
            currentTextFieldState.cursorColor = new XColor (GUI.skin.settings.cursorColor);
            currentTextFieldState.cursorFlashSpeed = (float)new XColor (GUI.skin.settings.cursorFlashSpeed);
            currentTextFieldState.selectionColor = new XColor (GUI.skin.settings.selectionColor);

            GUI.skin.settings.cursorColor = _cursorColor;
            GUI.skin.settings.cursorFlashSpeed = _cursorFlashSpeed;
            GUI.skin.settings.selectionColor = _selectionColor;

            // When masked, pushes a pixel matrix the size of the viewport with its origin at the
            // top left, since bottom is the height and top is 0.
            if (displayState.isMasked) {
                // define a matriz para mascara de textos
                displayState.matrix.MultiplyPoint(Vector3.zero);
                GL.PushMatrix();
                GL.LoadPixelMatrix (
                    0 + 0,                                              // left
                    0 + displayState.viewPort.width,                    // right
                    0 + displayState.viewPort.height,                    // bottom
                    0 + 0);                                             // top
            }
        }
        protected override void                             PopState()
        {
            base.PopState ();
            GUI.skin.settings.cursorColor = currentTextFieldState.cursorColor;
            GUI.skin.settings.cursorFlashSpeed = currentTextFieldState.cursorFlashSpeed;
            GUI.skin.settings.selectionColor = currentTextFieldState.selectionColor;
            // isMasked must give the same answer here as in PushState, or the GL matrix push and
            // pop fall out of pairs.
            if (displayState.isMasked) {
                GL.PopMatrix ();
            }
        }
        public GUITextField() : this (defaultName, "")
        {
        }
        public GUITextField(string p_name, string p_text) : base ( p_name )
        {
            // The content must exist before the text is assigned below, because the text setter
            // writes into it.
            _content = new GUIContent ();
            _type = TextFieldType.DYNAMIC;
            _autoSize = TextFieldAutoSize.WIDTH;
            _passwordChar = '*';

            style.normal.textColor = XColor.black;
            _selectionColor = XColor.black;
            _cursorFlashSpeed = - 1f;
            _cursorColor = XColor.white;

            style.clipping = TextClipping.Clip;
            // Current and last text both become the initial text, so the first Draw raises no
            // change event.
            _lastText = text = p_text;

            // These setters trigger UpdateAutoSize, so with the default WIDTH mode the width is
            // measured again after each assignment.
            width = textWidth;
            height = textHeight;
            // Turns word wrap on, which also reruns UpdateAutoSize.
            singleLine = false;
        }

        /// <summary>
        /// Hides the integer-keyed base overload, casting text event enums to int.
        /// </summary>
        public new void    AddListener(GUITextEventType p_text_event, GUIEventHandler p_callback)
        {
            base.AddListener ((int)p_text_event, p_callback);
        }
        public new void    Dispatch(GUITextEventType p_text_event, params object[] p_args)
        {
            base.Dispatch ((int)p_text_event, p_args);
        }

    }
}
