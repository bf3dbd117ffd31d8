/*
 * GUIFont maps a font size to one of a run of Font assets for consecutive sizes starting at min.
 * GUIFontLibrary is a component that holds those sets. A static property finds the GameObject
 * named _GUIFontLibrary on its first read and caches its component. Start gives the component's
 * own object that name, so that name must be in place before the first read.
 */
using System;
using UnityEngine;

namespace com.branevia.gui
{
    [Serializable]
    public class GUIFont
    {
        public string name;
        public Font[] font;
        public int min;
        /// <summary>
        /// One past the largest stored size: min 10 and three fonts give 13, while font[2] is size
        /// 12.
        /// </summary>
        public int max { get { return min + font.Length; } }

        public Font this[int size]
        {
            get
            {
                // Out-of-range sizes clamp to the ends: with min 10 and three fonts, size 11 gives
                // font[1], 20 gives font[2] and 5 gives font[0].
                int i = Mathf.Clamp(size - min, 0, font.Length - 1);
                return font[i];
            }
        }
    }

    [Serializable]
    public class GUIFontLibrary : MonoBehaviour
    {
        public GUIFont[] fontList;
        private static GUIFontLibrary _font;
        public static GUIFontLibrary font
        {
            get {

                if(_font == null)
                    _font = GameObject.Find("_GUIFontLibrary").GetComponent(typeof(GUIFontLibrary)) as GUIFontLibrary;

                return GUIFontLibrary._font;
            }
        }
    
        /// <summary>
        /// Linear search by name; the first match wins and an unknown name gives null.
        /// </summary>
        public GUIFont this[string name]
        {
            get {
                int i, q = fontList.Length;
                for(i = 0; i < q; i++)
                    if(fontList[i].name == name)
                        return fontList[i];

                return null;
            }
        }

        void Start() { name = "_GUIFontLibrary"; }
    }
}
