using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;


/// <summary>
/// Exit confirmation window: a dimmed full-screen backdrop, a panel, a question, and VOLTAR / SAIR
/// buttons laid out on the panel's inner width.
/// </summary>
public class AcceptWin:GUIContainer
{
    public IconsIngame icons;
    public AcceptWin()
    {
        GUIMovieClip white = new GUIMovieClip();
        white.LoadMovie(RocknrollGUI.LoadTexture("white"), 1.0f, 0, 1, 1, 1);
        white.size = new UnityEngine.Vector2(2000, 2000);
        // The 2000x2000 backdrop is centred on the screen, so it covers any screen up to 2000
        // pixels on each side.
        white.x = -(white.width * .5f - UnityEngine.Screen.width * .5f);
        white.y = -(white.height * .5f - UnityEngine.Screen.height * .5f);
        white.color = UnityEngine.Color.black;
        white.alpha = .8f;
        GUIMovieClip win = new GUIMovieClip();
        win.LoadMovie(RocknrollGUI.LoadTexture("winacept"), 1.0f, 0, 1, 346, 165);
        BitmapText title = new BitmapText();
        title.Font = LoadFont.font;
        title.anchor = TextAnchor.UpperLeft;
        title.size = win.size;
        title.margin = new UnityEngine.Vector2(10, 10);
        title.align = BitmapTextAlign.Center;
        title.text = "TEM CERTEZA QUE DESEJA SAIR DO JOGO?";

        BitmapText continua = new BitmapText();
        continua.Font = LoadFont.font;
        continua.anchor = TextAnchor.MiddleCenter;
        continua.x = win.width * .2f;
        continua.y = win.height * .8f;

        // Inner width is the panel width minus a 55 px margin on each side; it is split into
        // thirds, for example 346 - 110 = 236 and 236 / 3 = 78.
        int largInter = (int)(win.width - 2 * 55);
        int espacamentoEntre = largInter / 3;

        continua.size = win.size;
        continua.autoSize = true;
        continua.anchor = TextAnchor.UpperLeft;
        continua.text = "VOLTAR";
        // VOLTAR is centred on the second third-mark, at 55 + 2*78 = 211 for the 346 px panel.
        continua.x = 55 + 2 * espacamentoEntre - continua.width * .5f;
        continua.y = win.height - continua.height - 20;

        BitmapText end = new BitmapText();
        end.Font = LoadFont.font;
        end.anchor = TextAnchor.MiddleCenter;
        end.x = win.width * .8f;
        end.y = win.height * .8f;
        end.size = win.size;
        end.autoSize = true;
        end.anchor = TextAnchor.UpperLeft;
        end.text = "SAIR";
        // SAIR is centred on the right inner edge, at 55 + 3*78 = 289.
        end.x = 55 + 3 * espacamentoEntre -end.width*.5f;
        end.y = win.height - end.height - 20;
        end.color = UnityEngine.Color.red;
        end.AddListener(GUIMouseEventType.CLICK, (ev) =>
            {
                ExternalInterface.DispatchFlashEvent("ExitGame");
            });

        AddChild(white);
        AddChild(win);
        AddChild(title);
        AddChild(continua);
        AddChild(end);

        // VOLTAR only fades the window out, and the window stays on the stage while hidden.
        continua.AddListener(GUIMouseEventType.CLICK, (ev) =>
            {
                ByteTween.Add<float>(this, "alpha", 1, .5f, 0, CubicEase.Out);
            });

        // Text width is known only after layout, so the horizontal centring is redone each time
        // the title reports a new size.
        title.AddListener(GUIEvent.SIZE, (ev) =>
            {
                title.x = win.width * .5f - title.width * .5f;
                end.x = 55 + 3 * espacamentoEntre - end.width * .5f;
                continua.x = 55 + 2 * espacamentoEntre - continua.width * .5f;
            });
    }
}
