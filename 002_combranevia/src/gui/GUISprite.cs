/*
 * A GUI container that paints one texture as its style's normal background and sizes itself to
 * that texture, falling back to 1 by 1 when there is none. Setting texture later resizes it the
 * same way.
 */
using UnityEngine;

namespace com.branevia.gui
{
    public class GUISprite : GUIContainer
    {
        protected static string defaultName { get { return "$GUISprite"+instanceCount; } }
        public GUIGraphics graphics;        

        public GUISprite() : this(defaultName, null) {}
        public GUISprite(Texture2D p_texture) : this(defaultName, p_texture) {}
        public GUISprite(string p_name) : this(p_name, null) {}
        public GUISprite(string p_name, Texture2D p_texture) : base(p_name)
        {
            style.normal.background = p_texture;
            width  = p_texture == null ? 1 : p_texture.width;
            height = p_texture == null ? 1 : p_texture.height;
            graphics = new GUIGraphics();
        }

        public override Texture2D texture {
            get { return style.normal.background; }
            set {
                style.normal.background = value;
                width  = value == null ? 1 : value.width;
                height = value == null ? 1 : value.height;
            }
        }

        protected override void Draw()
        {
            // IMGUI runs drawing code once per event, so painting only on Repaint keeps layout and
            // input passes from drawing. The flags draw the style as active and on, with no hover
            // and no keyboard focus.
            if(Event.current.type == EventType.Repaint)            
                style.Draw(rect, false, true, true, false);
                
            base.Draw();
        }
    }
}
