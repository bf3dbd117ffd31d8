/*
 * Builds the in-game corner toolbar of three sprite buttons (sound toggle, fullscreen toggle and
 * exit) and the confirmation window that the exit button fades in, and keeps both placed as the
 * stage resizes. Each button is a GUIMovieClip cut from the same "iconsInGame" texture, and each
 * hover frame is its idle frame plus four (0/1 become 4/5, 2 becomes 6, 3 becomes 7). The
 * constructor also shows or hides GameManager.Border depending on whether the stage fits the
 * 900×502 windowed size, once at build time and again on every RESIZE event.
 */
using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;


public class IconsIngame : GUIContainer
{
    /// <summary>
    /// Static, so the exit button's click handler, which is registered before the window is
    /// created, reads the instance assigned further down in the constructor.
    /// </summary>
    public static AcceptWin acceptWin;
    public GUIMovieClip _iconSom;
    public GUIMovieClip _iconFull;
    public GUIMovieClip _iconExit;
    private bool sound;
    /// <summary>
    /// Holds the most recently constructed toolbar.
    /// </summary>
    public static GUIContainer instance;
    public IconsIngame()
    {
        instance = this;
        //ICONE SOM
        _iconSom = new GUIMovieClip();
        _iconSom.LoadMovie(RocknrollGUI.LoadTexture("iconsInGame"), 1, 0, 8, 32, 32);
        _iconSom.size = new UnityEngine.Vector2(26, 26);
        // The buttons sit at x offsets -64, -32 and 0 inside the container, 32 pixels apart.
        _iconSom.x -= 64;

        // The starting state comes from the global listener volume, so any volume above zero shows
        // the sound-on frame 1.
        this.sound = UnityEngine.AudioListener.volume > 0;
        _iconSom.frame = this.sound ? 1 : 0;
        _iconSom.AddListener(GUIMouseEventType.OVER, (ev) =>
            {
                if (!this.sound)
                {
                    _iconSom.frame = 4;
                }
                else
                {
                    _iconSom.frame = 5;
                    
                }
            });
        _iconSom.AddListener(GUIMouseEventType.OUT, (ev) =>
            {
                if (!this.sound)
                {
                    _iconSom.frame = 0;
                }
                else
                {
                    _iconSom.frame = 1;
                }
            });
        // The global listener volume is the only mute; a new bar starts from it.
        _iconSom.AddListener(GUIMouseEventType.CLICK, (ev) =>
            {
                
                // After toggling, the hover frame (4 or 5) is set rather than the idle one,
                // because the pointer is still over the button; the OUT handler later restores 0
                // or 1.
                this.sound = !this.sound;
                if (!this.sound)
                {
                    _iconSom.frame = 4;
                    UnityEngine.AudioListener.volume = 0;
                    
                    
                }
                else
                {
                    _iconSom.frame = 5;
                    UnityEngine.AudioListener.volume = 1;
                   
                }
            });
        AddChild(_iconSom);
        //ICONE MAXIMIZE


        _iconFull = new GUIMovieClip();
        _iconFull.LoadMovie(RocknrollGUI.LoadTexture("iconsInGame"), 1, 0, 8, 32, 32);
        _iconFull.size = new UnityEngine.Vector2(26, 26);
        _iconFull.frame = 2;
        _iconFull.x -= 32;

        _iconFull.AddListener(GUIMouseEventType.OVER, (ev) =>
        {
            
                _iconFull.frame = 6;
        });
        _iconFull.AddListener(GUIMouseEventType.OUT, (ev) =>
        {
            _iconFull.frame = 2;

        });
        _iconFull.AddListener(GUIMouseEventType.CLICK, (ev) =>
        {
            // Going fullscreen uses the last entry of Screen.resolutions. Leaving it requests a
            // 900×502 window and recenters the border against the current Screen size straight
            // away.
            if (!UnityEngine.Screen.fullScreen)
            {
                UnityEngine.Screen.SetResolution(UnityEngine.Screen.resolutions[UnityEngine.Screen.resolutions.Length - 1].width, UnityEngine.Screen.resolutions[UnityEngine.Screen.resolutions.Length - 1].height, true);
            }
            else
            {
                UnityEngine.Screen.SetResolution(900, 502, false);
                GameManager.Border.x = UnityEngine.Screen.width * .5f - GameManager.Border.width * .5f;
                GameManager.Border.y = UnityEngine.Screen.height * .5f - GameManager.Border.height * .5f;
            }
        });
        AddChild(_iconFull);
        // The fullscreen border is hidden while the toolbar is shown.
        GameManager.BorderFullScreen.visible = false;

        //ICONE EXIT
        

        _iconExit = new GUIMovieClip();
        _iconExit.LoadMovie(RocknrollGUI.LoadTexture("iconsInGame"), 1, 0, 8, 32, 32);
        _iconExit.size = new UnityEngine.Vector2(26, 26);
        _iconExit.frame = 3;

        _iconExit.AddListener(GUIMouseEventType.OVER, (ev) =>
        {
            _iconExit.frame = 7;
        });
        _iconExit.AddListener(GUIMouseEventType.OUT, (ev) =>
        {
            _iconExit.frame = 3;
        });

        _iconExit.AddListener(GUIMouseEventType.CLICK, (ev) =>
        {
            // The window stays on the stage the whole time; the click only tweens its alpha to 1
            // with a cubic ease-out.
            ByteTween.Add<float>(acceptWin, "alpha", 1, .5f, 0, CubicEase.Out);
        });

        //JANELA ACEITA

        acceptWin = new AcceptWin();

        acceptWin.x = UnityEngine.Screen.width * .5f - acceptWin.width * .5f;
        acceptWin.y = UnityEngine.Screen.height * .5f - acceptWin.height * .5f;
        // Gives the window a reference back to this toolbar.
        acceptWin.icons = this;
        GUIStage.stage.AddListener(GUIStageEventType.RESIZE, (ev) =>
            {
                // Re-anchors the toolbar 50 pixels from the right edge and 10 from the top, the
                // same placement Level.Start uses.
                this.x = UnityEngine.Screen.width - 50 ;
                y = 10;
                acceptWin.x = UnityEngine.Screen.width * .5f - acceptWin.width * .5f;
                acceptWin.y = UnityEngine.Screen.height * .5f - acceptWin.height * .5f;

                // The border is shown only when both dimensions are within 900×502, and the +1
                // makes that bound inclusive. For example, 900×502 shows it and 1024×502 hides it.
                if (GUIStage.stage.width < 900 + 1 && GUIStage.stage.height < 502 + 1)
                {
                    GameManager.Border.visible = true;
                    GameManager.Border.x = UnityEngine.Screen.width * .5f - GameManager.Border.width * .5f;
                    GameManager.Border.y = UnityEngine.Screen.height * .5f - GameManager.Border.height * .5f;
                }
                else
                {
                    GameManager.Border.visible = false;
                }
                
            });
        // Runs the same check once at construction, so the border state is right before the first
        // RESIZE event is handled.
        if (GUIStage.stage.width < 900 + 1 && GUIStage.stage.height < 502 + 1)
        {
            GameManager.Border.visible = true;
            GameManager.Border.x = UnityEngine.Screen.width * .5f - GameManager.Border.width * .5f;
            GameManager.Border.y = UnityEngine.Screen.height * .5f - GameManager.Border.height * .5f;
        }
        else
        {
            GameManager.Border.visible = false;
        }
        AddChild(_iconExit);
        // The window is added to the stage itself, not to this container, so its centering works
        // in screen coordinates.
        GUIStage.stage.AddChild(acceptWin);

    }
}
