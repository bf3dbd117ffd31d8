/*
 * Startup component. The first Start loads scene 0; when scene 0 loads, this object is kept across
 * loads and scene 1 is loaded. Any later scene load clears EventManager. The class also builds
 * number formats with a chosen decimal separator, and local asset paths.
 */
using UnityEngine;    
using System.Globalization;


namespace com.branevia.manager
{
    public class ApplicationManager : MonoBehaviour
    {
        static public bool    hasInit = false;

        // Use this for initialization
        void    Start()
        {
            // The static flag makes Start do nothing in managers of later scenes.
            if (hasInit) return;
            Application.LoadLevel(0);
            hasInit = true;
        }

        void    OnLevelWasLoaded(int p_level)
        {
            this.name = "_ApplicationManager." + Application.loadedLevelName;
            if (p_level == 0) {
                DontDestroyOnLoad (this);
                Application.LoadLevel (1);
            } else {
                EventManager.ClearAll ();
            }
        }

        static public NumberFormatInfo    FloatInfo()
        {
            return FloatInfo(".");
        }

        static public NumberFormatInfo    FloatInfo(string p_separator)
        {
            // Clones the installed UI culture's format, so the shared culture object is left
            // unchanged.
            NumberFormatInfo    nfi = (NumberFormatInfo)CultureInfo.InstalledUICulture.NumberFormat.Clone();
            nfi.NumberDecimalSeparator = p_separator;
            return nfi;
        }

        static public string        LocalPath(string p_path)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return "file://" + Application.dataPath + "/" + p_path;
            }
            return Application.dataPath + "/" + p_path;
        }
    }
}
