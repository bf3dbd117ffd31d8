// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI, GL and Graphics. Nothing is
// drawn: each draw call is recorded (texture name or text, screen rect, alpha) in GUI.drawn so
// the host can print what the screen shows. Text is measured from the font size and the number
// of characters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout, DragUpdated, DragPerform, Ignore, Used }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum TextClipping { Overflow, Clip }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Event
    {
        public static Event current = new Event();
        public EventType type;
        public KeyCode keyCode;
        public char character;
        public Vector2 mousePosition;
        public int button;
        public Event() { type = EventType.Ignore; }
        public Event(EventType type) { this.type = type; }
        public void Use() { type = EventType.Used; }
    }

    /// <summary>One recorded draw: what (texture name or text), where (screen rect, top-left
    /// origin) and its alpha.</summary>
    public struct Drawn
    {
        public string what;
        public bool isText;
        public Rect rect;
        public float alpha;
        public override string ToString()
        {
            return string.Format("{0} {1} at {2:F0},{3:F0} {4:F0}x{5:F0}{6}", isText ? "text" : "image",
                isText ? "\"" + what.Replace("\n", "\\n") + "\"" : what, rect.x, rect.y, rect.width, rect.height,
                alpha < 0.999f ? string.Format(" alpha {0:F2}", alpha) : "");
        }
    }

    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public GUIContent() { }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public string name = "";
        public Font font;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public bool wordWrap;
        public TextClipping clipping;
        public bool stretchWidth, stretchHeight;
        public float fixedWidth, fixedHeight;
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
        public RectOffset border = new RectOffset(), padding = new RectOffset(), margin = new RectOffset(), overflow = new RectOffset();

        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle;
            alignment = other.alignment; wordWrap = other.wordWrap; clipping = other.clipping;
            normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
            border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
        }
        public static GUIStyle none { get { return new GUIStyle(); } }

        /// <summary>Font size in pixels: the style's, else the font's, else 12.</summary>
        public float size { get { return fontSize > 0 ? fontSize : font != null && font.size > 0 ? font.size : 12; } }
        public float lineHeight { get { return Mathf.Round(size * 1.25f); } }
        /// <summary>Each character is taken as 0.55 of the font size wide.</summary>
        public float CharWidth { get { return size * 0.55f; } }

        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content.text ?? "").Split('\n');
            int longest = 0;
            foreach (string l in lines) longest = Math.Max(longest, l.Length);
            return new Vector2(Mathf.Ceil(longest * CharWidth) + padding.horizontal, lines.Length * lineHeight + padding.vertical);
        }
        public float CalcHeight(GUIContent content, float width)
        {
            string[] lines = (content.text ?? "").Split('\n');
            float inner = Mathf.Max(1f, width - padding.horizontal);
            int count = 0;
            foreach (string l in lines)
                count += wordWrap ? Math.Max(1, Mathf.CeilToInt(l.Length * CharWidth / inner)) : 1;
            return count * lineHeight + padding.vertical;
        }
        public void CalcMinMaxWidth(GUIContent content, out float minWidth, out float maxWidth)
        {
            maxWidth = CalcSize(content).x;
            minWidth = wordWrap ? Mathf.Ceil(CharWidth) + padding.horizontal : maxWidth;
        }
        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
        {
            if (normal.background != null) Graphics.DrawTexture(position, normal.background);
            if (!string.IsNullOrEmpty(content.text)) GUI.Label(position, content.text, this);
        }
        public void Draw(Rect position, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
        {
            Draw(position, GUIContent.none, isHover, isActive, on, hasKeyboardFocus);
        }
        public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus)
        {
            Draw(position, new GUIContent(text), isHover, isActive, on, hasKeyboardFocus);
        }
    }

    public class GUISettings
    {
        public Color cursorColor = Color.white;
        public float cursorFlashSpeed = 1f;
        public Color selectionColor = new Color(0.5f, 0.5f, 1f, 1f);
    }

    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle box = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(), textArea = new GUIStyle(), button = new GUIStyle();
        public GUISettings settings = new GUISettings();
    }

    public static class GUI
    {
        public static readonly List<Drawn> drawn = new List<Drawn>();
        static List<Drawn> building = new List<Drawn>();
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static GUISkin skin = new GUISkin();
        public static int depth;
        public static bool enabled = true, changed;
        /// <summary>Where the mouse last went down: the text control under it has keyboard focus.</summary>
        internal static Vector2? focusPoint;

        internal static void BeginFrame(List<GameObject> objects)
        {
            building = new List<Drawn>();
            GUIElements.Draw(objects);
        }
        internal static void BeginScript()
        {
            color = backgroundColor = contentColor = Color.white;
            matrix = Matrix4x4.identity;
            GL.Reset();
        }
        internal static void EndFrame()
        {
            drawn.Clear();
            drawn.AddRange(building);
        }

        /// <summary>Records a draw in screen space, clipped to the GL viewport; only Repaint passes
        /// draw.</summary>
        internal static void Record(string what, bool isText, Rect screen, float alpha)
        {
            if (Event.current.type != EventType.Repaint) return;
            Rect clip = GL.viewportTopLeft;
            float x0 = Mathf.Max(screen.xMin, clip.xMin), y0 = Mathf.Max(screen.yMin, clip.yMin);
            float x1 = Mathf.Min(screen.xMax, clip.xMax), y1 = Mathf.Min(screen.yMax, clip.yMax);
            if ((x1 <= x0 || y1 <= y0) && (screen.width > 0 || screen.height > 0)) return;
            building.Add(new Drawn { what = what ?? "", isText = isText, rect = Rect.MinMaxRect(x0, y0, Mathf.Max(x0, x1), Mathf.Max(y0, y1)), alpha = alpha });
        }
        internal static void RecordRaw(string what, bool isText, Rect screen, float alpha)
        {
            building.Add(new Drawn { what = what ?? "", isText = isText, rect = screen, alpha = alpha });
        }

        /// <summary>GUI calls place their rect by GUI.matrix, then as GL does.</summary>
        static Rect ToScreen(Matrix4x4 m, Rect r)
        {
            Vector2 a = GL.ToScreen(m.MultiplyPoint3x4(new Vector3(r.x, r.y, 0))), b = GL.ToScreen(m.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0)));
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend)
        {
            if (image != null) Record(image.name, false, ToScreen(matrix, position), color.a);
        }
        public static void Label(Rect position, string text, GUIStyle style) { Record(text, true, ToScreen(matrix, position), color.a * style.normal.textColor.a); }

        /// <summary>A text control: it takes the typed characters while it has keyboard focus.</summary>
        static string Edit(Rect position, string text, int maxLength, GUIStyle style, char mask)
        {
            Rect screen = ToScreen(matrix, position);
            text = text ?? "";
            Event e = Event.current;
            if (focusPoint.HasValue && screen.Contains(focusPoint.Value) && e.type == EventType.KeyDown && enabled)
            {
                if (e.character == '\b' || e.keyCode == KeyCode.Backspace)
                {
                    if (text.Length > 0) text = text.Substring(0, text.Length - 1);
                }
                else if (e.character != '\0' && (maxLength <= 0 || text.Length < maxLength))
                    text += e.character;
                changed = true;
            }
            Record(mask == '\0' ? text : new string(mask, text.Length), true, screen, color.a * style.normal.textColor.a);
            return text;
        }
        public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return Edit(position, text, maxLength, style, '\0'); }
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
        {
            return Edit(position, password, maxLength, style, maskChar);
        }
    }

    /// <summary>GUITexture and GUIText components, drawn by the engine before the scripts' OnGUI:
    /// each enabled camera with a GUILayer draws, in order of depth, the elements on the layers it
    /// sees, placed in its own part of the screen, in order of their z.</summary>
    static class GUIElements
    {
        internal static void Draw(List<GameObject> objects)
        {
            List<Camera> cameras = new List<Camera>();
            List<Behaviour> items = new List<Behaviour>();
            foreach (GameObject go in objects)
                    foreach (Component c in go.components)
                    {
                        Behaviour b = c as Behaviour;
                        if (b == null || !b.enabled || c.destroyed) continue;
                        if (c is GUITexture || c is GUIText) items.Add(b);
                        else if (c is Camera && go.GetComponent<GUILayer>() != null) cameras.Add((Camera)c);
                    }
            cameras.Sort((a, b) => a.depth.CompareTo(b.depth));
            items.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            foreach (Camera cam in cameras)
            {
                Rect view = cam.pixelRect;
                foreach (Behaviour b in items)
                    if ((cam.cullingMask & (1 << b.gameObject.layer)) != 0) DrawItem(b, view);
            }
        }

        /// <summary>Places an element in a camera's pixel rect (bottom-left origin) and records it
        /// with a top-left origin.</summary>
        static void DrawItem(Behaviour b, Rect view)
        {
            Vector3 p = b.transform.position, s = b.transform.lossyScale;
            GUITexture t = b as GUITexture;
            if (t != null)
            {
                if (t.texture == null) return;
                Rect r = new Rect(view.x + (p.x - s.x / 2f) * view.width + t.pixelInset.x, view.y + (p.y - s.y / 2f) * view.height + t.pixelInset.y,
                    s.x * view.width + t.pixelInset.width, s.y * view.height + t.pixelInset.height);
                GUI.RecordRaw(t.texture.name, false, new Rect(r.x, Screen.height - r.yMax, r.width, r.height), t.color.a * 2f);
                return;
            }
            GUIText g = (GUIText)b;
            if (string.IsNullOrEmpty(g.text)) return;
            GUIStyle style = new GUIStyle { font = g.font, fontSize = g.fontSize };
            Vector2 size = style.CalcSize(new GUIContent(g.text));
            float x = view.x + p.x * view.width + g.pixelOffset.x, y = Screen.height - (view.y + p.y * view.height + g.pixelOffset.y);
            int col = (int)g.anchor % 3, row = (int)g.anchor / 3;
            GUI.RecordRaw(g.text, true, new Rect(x - size.x * col / 2f, y - size.y * row / 2f, size.x, size.y), g.material != null ? g.material.color.a : 1f);
        }
    }

    /// <summary>GL keeps a model-view and a projection matrix; the projection maps to the
    /// viewport, whole-screen pixels unless LoadPixelMatrix says otherwise.</summary>
    public static class GL
    {
        static readonly Stack<Matrix4x4[]> stack = new Stack<Matrix4x4[]>();
        public static Matrix4x4 modelview = Matrix4x4.identity;
        static Matrix4x4 projection = Matrix4x4.identity;
        static Rect viewport;
        static bool hasViewport;

        internal static void Reset()
        {
            stack.Clear();
            modelview = projection = Matrix4x4.identity;
            hasViewport = false;
        }
        /// <summary>The viewport in screen space with a top-left origin.</summary>
        internal static Rect viewportTopLeft
        {
            get { return hasViewport ? new Rect(viewport.x, Screen.height - viewport.y - viewport.height, viewport.width, viewport.height) : new Rect(0, 0, Screen.width, Screen.height); }
        }
        public static void PushMatrix() { stack.Push(new[] { modelview, projection }); }
        public static void PopMatrix()
        {
            if (stack.Count == 0) return;
            Matrix4x4[] m = stack.Pop();
            modelview = m[0];
            projection = m[1];
        }
        public static void LoadIdentity() { modelview = Matrix4x4.identity; }
        /// <summary>Maps pixels of the viewport one to one.</summary>
        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
            Matrix4x4 m = Matrix4x4.Scale(new Vector3(Screen.width / (right - left), Screen.height / (bottom - top), 1));
            m.m03 = -left * m.m00;
            m.m13 = -top * m.m11;
            projection = m;
        }
        /// <summary>The viewport in pixels with a bottom-left origin.</summary>
        public static void Viewport(Rect pixelRect) { viewport = pixelRect; hasViewport = true; }

        /// <summary>A point of the model-view space on the screen: a smaller viewport holds the whole
        /// projection scaled into it.</summary>
        internal static Vector2 ToScreen(Vector3 p)
        {
            Vector3 v = (projection * modelview).MultiplyPoint3x4(p);
            Rect vp = viewportTopLeft;
            return new Vector2(vp.x + v.x * vp.width / Screen.width, vp.y + v.y * vp.height / Screen.height);
        }
    }

    public static class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture) { DrawTexture(screenRect, texture, null); }
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat)
        {
            DrawTexture(screenRect, texture, new Rect(0, 0, 1, 1), 0, 0, 0, 0, mat);
        }
        public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Material mat)
        {
            if (texture == null) return;
            Vector2 a = GL.ToScreen(new Vector3(screenRect.x, screenRect.y, 0)), b = GL.ToScreen(new Vector3(screenRect.xMax, screenRect.yMax, 0));
            GUI.Record(texture.name, false, Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y)), GUI.color.a);
        }
    }
}

namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
