/*
 * Drives the pre-race menu as a step machine on currentScene: quality (0), number of players (1),
 * level (2), car for player 1 (3), then either the track for one player (4) or the car for player
 * 2 (5) followed by the track for two players (6). Child screens raise PROXIMO and the Ok and Play
 * buttons raise CLICK, and all of these go to ChangeScene, which tells the sender apart by
 * currentTarget, advances currentScene and shows the next screen after a 0.5 s timer. The back
 * button first closes an open how-to-play or ranking overlay and restores the footer for the
 * current step; otherwise BackScene undoes one step. Play gives the computer players the lowest
 * cars not yet taken and loads the race level.
 */
using UnityEngine;
using System.Collections.Generic;

using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.events;
using com.branevia.system;
using MouseEvent = com.branevia.events.GUIMouseEventType;

/// <summary>
/// Controla o quadro de fundo do jogo, controlando a exibição dos cenários
/// apartir daqui todos os outros cenários são exibidos
/// </summary>
internal class ScreenControl: GUIContainer {

    /// <summary>
    /// Header sprite; Show slides it to y 0 and fades it in, and Hide parks it above the screen at
    /// minus its own height.
    /// </summary>
    private GUISprite _top;
    /// <summary>
    /// Holds the Ok and Play buttons; ShowOk slides it to y 500 minus its height, and HideOk drops
    /// it to y 1200, below the 500-high area.
    /// </summary>
    private GUISprite _footer;

    private ButtonSimple _buttonHowToPlay;
    private ButtonSimple _buttonRank;
    private ButtonSimple _buttonOk;
    private ButtonSimple _buttonPlay;
    /// <summary>
    /// Back button; ShowVoltar and HideVoltar change only its alpha, never its visible flag.
    /// </summary>
    private ButtonSimple _voltar;

    // aplicativos usados
    private NumberPlayers number_players;
    private SelectCar select_car;
    private SelectNivel select_nivel;
    private SelectQuality select_quality;
    private SelectTrack select_track;
    private HowToPlay how_to_play;
    private Ranking ranking;

    private IconsInterface _iconInterface;

    /// <summary>
    /// Step index 0 to 6 as listed at the top; BackScene and the back handler both branch on it.
    /// </summary>
    private int currentScene;
    /// <summary>
    /// Which player picks a car, 1 or 2; set to 3 once player 2 confirms, so neither two-player Ok
    /// branch in ChangeScene matches again until BackScene sets it back to 2.
    /// </summary>
    private int currentPlayer = 1;
    /// <summary>
    /// Overlay flags; the back handler checks them before falling back to BackScene, so an open
    /// overlay is closed without changing the step.
    /// </summary>
    private bool isHowToPlay;
    private bool isRanking;

    /// <summary>
    /// Controla a exibição de todos os demais cenarios
    /// </summary>
    public ScreenControl(int scene)
    {
        // Camera inicial
        EnableCamera(0);

        //Inicializando gerenciador de jogo
        GameManager.Init();
        // The loader is hidden at once; it is shown again only when Play is pressed.
        GameManager.Loader.Hide(true);

        // Seleçao de qualidade grafica
        select_quality = new SelectQuality();
        AddChild(select_quality);
        // Hidden instantly and then animated in, because quality is the first step and
        // currentScene starts at 0.
        select_quality.Hide(true);
        select_quality.Show();
        select_quality.AddListener((int)ScreenControlEvent.PROXIMO, ChangeScene);

        // seleção de carro
        select_car = new SelectCar();
        AddChild(select_car);
        select_car.Hide(true);
        select_car.AddListener((int)ScreenControlEvent.PROXIMO, ChangeScene);
        select_car.AddListener((int)ScreenControlEvent.SELECT_PLAYER_1, ChangeScene);
        select_car.AddListener((int)ScreenControlEvent.SELECT_PLAYER_2, ChangeScene);

        // numero de jogadores
        number_players = new NumberPlayers();
        AddChild(number_players);
        number_players.Hide(true);
        number_players.AddListener((int)ScreenControlEvent.PROXIMO, ChangeScene);

        // Seleçao de nivel
        select_nivel = new SelectNivel();
        // Unlike the other screens, hidden before AddChild, with a second argument that BackScene
        // also passes when hiding it.
        select_nivel.Hide(true, true);
        select_nivel.AddListener((int)ScreenControlEvent.PROXIMO, ChangeScene);
        AddChild(select_nivel);


        // Tracks
        select_track = new SelectTrack();
        select_track.Hide(true);
        AddChild(select_track);

        // how to play
        how_to_play = new HowToPlay();
        how_to_play.Hide(true);
        AddChild(how_to_play);

        // ranking
        ranking = new Ranking();
        ranking.Hide(true);
        AddChild(ranking);

        // Builds the header, footer and buttons and attaches their listeners; the handlers read
        // the screen fields only when clicked.
        Initialize();

        // cena atual
        currentScene = 0;

        // The icon bar is placed at x 860, 40 units inside the 900 width.
        _iconInterface = new IconsInterface();
        _iconInterface.x = 860f;
        _iconInterface.y = 25f;
        AddChild(_iconInterface);
    }

    /// <summary>
    /// Always reports 900 whatever was set; LoadBaseInterface centres the footer against this
    /// value.
    /// </summary>
    public override float width
    {
        get { return 900f; }
        set { base.width = value; }
    }

    public override float height
    {
        // Always reports 500, the same figure ShowOk uses to dock the footer at the bottom edge.
        get { return 500f; }
        set { base.height = value; }
    }


    public void Initialize()
    {
        // carrega a interface base
        GameManager.scene = 1;
        // Must run before the listeners below, since it creates every button they are attached to.
        LoadBaseInterface();

        // Ok and Play share ChangeScene, which tells them apart by currentTarget.
        _buttonOk.AddListener(MouseEvent.CLICK, ChangeScene);
        _buttonPlay.AddListener(MouseEvent.CLICK, ChangeScene);
        // Opening how-to-play hides the footer, fades out both overlay buttons and sets them
        // invisible when each fade completes, then shows the back button.
        _buttonHowToPlay.AddListener(MouseEvent.CLICK, delegate(GUIBaseEvent be)
        {
            how_to_play.Show();

            isHowToPlay = true;

            HideOk();

            ByteTween.Add<float>(_buttonRank, "alpha", 0f, 0.5f, 0f, CubicEase.Out).AddListener(TweenEventType.COMPLETE, delegate(TweenEvent te)
            {
                _buttonRank.visible = false;
            });
            ByteTween.Add<float>(_buttonHowToPlay, "alpha", 0f, 0.5f, 0f, CubicEase.Out).AddListener(TweenEventType.COMPLETE, delegate(TweenEvent te)
            {
                _buttonHowToPlay.visible = false;
            });

            ShowVoltar();
        });

        _voltar.AddListener(MouseEvent.CLICK, delegate(GUIBaseEvent be)
        {
            if (isHowToPlay)
            {
                how_to_play.Hide(false);

                isHowToPlay = false;

                _buttonRank.visible = true;
                _buttonHowToPlay.visible = true;

                ByteTween.Add<float>(_buttonHowToPlay, "alpha", 1, 0.5f, 0, CubicEase.Out);
                ByteTween.Add<float>(_buttonRank, "alpha", 1, 0.5f, 0, CubicEase.Out);

                // Restores the footer for the current step: scene 0 hides the back button, track
                // steps 4 and 6 show Play, car steps 3 and 5 show Ok, and steps 1 and 2 show
                // nothing because those screens advance via PROXIMO. Example: an overlay closed
                // during step 5 gives ShowOk(false).
                if (currentScene == 0)
                {
                    HideVoltar();
                }
                else
                {
                    if (currentScene == 4 || currentScene == 6)
                        ShowOk(true);
                    else if (currentScene > 2)
                        ShowOk(false);
                }
            }
            else if (isRanking)
            {
                // Same restore rules as the how-to-play branch.
                ranking.Hide(false);

                isRanking = false;

                _buttonRank.visible = true;
                _buttonHowToPlay.visible = true;

                ByteTween.Add<float>(_buttonRank, "alpha", 1f, 0.5f, 0f, CubicEase.Out);
                ByteTween.Add<float>(_buttonHowToPlay, "alpha", 1f, 0.5f, 0f, CubicEase.Out);

                if (currentScene == 0)
                {
                    HideVoltar();
                }
                else
                {
                    if (currentScene == 4 || currentScene == 6)
                        ShowOk(true);
                    else if (currentScene > 2)
                        ShowOk(false);
                }
            }
            else
            {
                // No overlay is open, so the press means one step back.
                BackScene();
            }
        });

        // Same sequence as how-to-play, with the back button shown before the fades.
        _buttonRank.AddListener(MouseEvent.CLICK, delegate(GUIBaseEvent be)
        {
            ranking.Show();

            isRanking = true;

            HideOk();
            ShowVoltar();

            ByteTween.Add<float>(_buttonRank, "alpha", 0f, 0.5f, 0f, CubicEase.Out).AddListener(TweenEventType.COMPLETE, delegate(TweenEvent te)
            {
                _buttonRank.visible = false;
            });
            ByteTween.Add<float>(_buttonHowToPlay, "alpha", 0f, 0.5f, 0f, CubicEase.Out).AddListener(TweenEventType.COMPLETE, delegate(TweenEvent te)
            {
                _buttonHowToPlay.visible = false;
            });
        });

        // Step 0 has no previous step, so the back button starts faded out.
        HideVoltar();
    }

    /// <summary>
    /// Each case hides the current screen, sets the previous step and shows that screen after 0.5
    /// s; step 0 has no case, so nothing happens there.
    /// </summary>
    private void BackScene()
    {
        switch (currentScene)
        {
            case 1:
                currentScene = 0;

                HideVoltar();

                number_players.Hide(false);
                Timer.TimedFunction(0.5f, delegate()
                {
                    select_quality.Show();
                });

                break;
            case 2:
                select_nivel.Hide(false, true);

                currentScene = 1;

                Timer.TimedFunction(0.5f, delegate()
                {
                    number_players.Show();
                });

                break;
            case 3:
                // Going back to the level screen also hides the footer and returns to the
                // menu-only camera that the constructor set.
                select_car.Hide(false);

                HideOk();

                currentScene = 2;

                Timer.TimedFunction(0.5f, delegate()
                {
                    EnableCamera(0);
                    select_nivel.Show();
                });
                break;
            case 4:
                select_track.Hide(false);

                currentScene = 3;

                // The footer appears at once, while the car screen appears 0.5 s later.
                ShowOk(false);

                Timer.TimedFunction(0.5f, delegate()
                {
                    select_car.Show(GameManager.NumPlayers, 1);
                });
                break;
            case 5:
                select_car.Hide(false);

                // Undoes player 2's car screen: all four cars are enabled again, car 1 becomes the
                // active one, and the listeners are rebuilt with -1 before player 1 picks again.
                select_car.carsSelection.car1.IsDesactived = false;
                select_car.carsSelection.car2.IsDesactived = false;
                select_car.carsSelection.car3.IsDesactived = false;
                select_car.carsSelection.car4.IsDesactived = false;
                select_car.carsSelection.car1.IsActive = true;
                select_car.carsSelection.car2.IsActive = false;
                select_car.carsSelection.car3.IsActive = false;
                select_car.carsSelection.car4.IsActive = false;
                select_car.carsSelection.RemoveAllListener();
                select_car.carsSelection.AddListeners(-1);

                currentScene = 3;
                currentPlayer = 1;

                ShowOk(false);

                Timer.TimedFunction(0.5f, delegate()
                {
                    select_car.Show(GameManager.NumPlayers, 1);
                });
                break;
            case 6:
                select_track.Hide(false);

                ShowOk(false);

                // Player 2 chooses again, so currentPlayer returns from 3 to 2 and the second
                // two-player Ok branch matches on the next confirm.
                currentPlayer = 2;
                currentScene = 5;

                Timer.TimedFunction(0.5f, delegate()
                {
                    select_car.Show(GameManager.NumPlayers, 2);
                });
                break;
        }
    }

    private void ChangeScene(GUIBaseEvent be)
    {
        // Events without a sender are ignored; the sender decides which step follows.
        if (be != null && be.currentTarget != null)
        {
            if (be.currentTarget == select_quality)
            {
                currentScene = 1;

                ShowVoltar();

                Timer.TimedFunction(0.5f, delegate()
                {
                    number_players.Show();
                });
            }
            else if (be.currentTarget == number_players)
            {
                currentScene = 2;

                Timer.TimedFunction(0.5f, delegate()
                {
                    select_nivel.Show();
                });
            }
            else if (be.currentTarget == select_nivel)
            {
                currentScene = 3;

                Timer.TimedFunction(0.5f, delegate()
                {
                    // The car camera is enabled together with the main camera while cars are
                    // chosen, and the Ok footer comes up with the car screen.
                    EnableCamera(1);
                    select_car.Show(GameManager.NumPlayers, 1);
                    ShowOk(false);
                });

            }
            else if (be.currentTarget == _buttonOk)
            {
                // One player: the pick is stored at once and user 1 becomes a computer player with
                // car 0, a value outside 1 to 4, so the fill loop on Play does not count it as
                // taken.
                if (GameManager.NumPlayers == 1)
                {
                    currentScene = 4;
                    GameManager.CarPlayer1 = select_car.carsSelection.CarSelected;
                    GameManager.users[0].Car = select_car.carsSelection.CarSelected;
                    GameManager.users[0].isRealPlayer = true;
                    GameManager.users[1].Car = 0;
                    GameManager.users[1].isRealPlayer = false;

                    select_car.Hide(false);
                    HideOk();


                    Timer.TimedFunction(0.5f, delegate()
                    {
                        // Simulates a click on the first track before the screen appears, so a
                        // track is already chosen when Play is shown.
                        select_track._tracks.track1.Dispatch(MouseEvent.CLICK);
                        select_track.Show();
                        ShowOk(true);
                    });

                }
                else if (GameManager.NumPlayers == 2 && currentPlayer == 1)
                {
                    currentScene = 5;
                    select_car.Hide(false);
                    HideOk();

                    Timer.TimedFunction(0.5f, delegate()
                    {
                        // Player 1's pick is read inside the timer, 0.5 s after the car screen
                        // began hiding.
                        GameManager.CarPlayer1 = select_car.carsSelection.CarSelected;
                        GameManager.users[0].Car = select_car.carsSelection.CarSelected;
                        GameManager.users[0].isRealPlayer = true;

                        select_car.Show(GameManager.NumPlayers, 2);
                        currentPlayer = 2;
                        ShowOk(false);
                    });
                }
                else if (GameManager.NumPlayers == 2 && currentPlayer == 2)
                {
                    currentScene = 6;
                    currentPlayer = 3;
                    // Player 2's pick goes to user 1, and Play is offered next instead of Ok.
                    GameManager.CarPlayer2 = select_car.carsSelection.CarSelected;
                    GameManager.users[1].Car  = select_car.carsSelection.CarSelected;
                    GameManager.users[1].isRealPlayer = true;
                    select_car.Hide(false);
                    HideOk();

                    Timer.TimedFunction(0.5f, delegate()
                    {
                        select_track._tracks.track1.Dispatch(MouseEvent.CLICK);
                        select_track.Show();
                        ShowOk(true);
                    });
                }
            }
            else if(be.currentTarget == _buttonPlay)
            {
                // The loader covers the 1.5 s wait before the whole menu is hidden and the race
                // scene loads.
                GameManager.Loader.Show();

                Timer.TimedFunction(1.5f, delegate()
                {
                    Hide(true);

                    GameManager.Track = select_track._tracks.PistaSelected;

                    // Starts at user 1 for one player or user 2 for two players and runs to user
                    // 3. Each user gets the lowest car from 1 to 4 that no user holds. Example:
                    // player picked 3 and users 1 to 3 hold 0, giving user 1 car 1, user 2 car 2
                    // and user 3 car 4. If no car is free, the user keeps its old value.
                    for (int index = (GameManager.NumPlayers==1?1:2); index < 4; index++)//Define outros carros
                    {
                        GameManager.users[index].isRealPlayer = false;

                        List<int> selectedCars = new List<int>();

                        for (int indexOps = 0; indexOps < 4; indexOps++)
                        {
                            selectedCars.Add(GameManager.users[indexOps].Car);
                        }

                        for (int indexCar = 1; indexCar < 5; indexCar++)
                        {
                            if (!selectedCars.Contains(indexCar))
                            {
                                GameManager.users[index].Car = indexCar;

                                break;
                            }
                        }
                    }

                    // Loads the race scene by name through the legacy Unity Application API.
                    Application.LoadLevel("cena");
                });
            }
        }
    }

    /// <summary>
    /// 0 leaves only the main camera on and 1 turns the car camera on as well; any other value
    /// changes nothing.
    /// </summary>
    private void EnableCamera(int p)
    {
        switch (p)
        {
            case 0:
                RocknrollGUI.CamCar.enabled = false;
                RocknrollGUI.MainCamera.enabled = true;
                break;
            case 1:
                RocknrollGUI.CamCar.enabled = true;
                RocknrollGUI.MainCamera.enabled = true;
                break;
        }
    }

    public void LoadBaseInterface()
    {
        _top = new GUISprite(RocknrollGUI.LoadTexture("top"));
        AddChild(_top);
        _top.mouseEnabled = false;

        _footer = new GUISprite(RocknrollGUI.LoadTexture("footer"));
        AddChild(_footer);
        // The footer starts 100 below the stage height and is centred horizontally within the
        // fixed 900 width.
        _footer.y = stage.height + 100f;
        _footer.x = (width - _footer.width) / 2;

        _buttonOk = new ButtonSimple(RocknrollGUI.LoadTexture("btn_ok_out"), RocknrollGUI.LoadTexture("btn_ok_over"), RocknrollGUI.LoadTexture("btn_ok_over"));
        _footer.AddChild(_buttonOk);
        // Ok is centred in the footer and aligned to its bottom edge; Play takes the same spot
        // hidden, so ShowOk only toggles which one is visible.
        _buttonOk.x = (_footer.width - _buttonOk.width) / 2;
        _buttonOk.y = _footer.height - _buttonOk.height;

        _buttonPlay = new ButtonSimple(RocknrollGUI.LoadTexture("btn_jogar_out"), RocknrollGUI.LoadTexture("btn_jogar_over"), RocknrollGUI.LoadTexture("btn_jogar_over"));
        _footer.AddChild(_buttonPlay);
        _buttonPlay.visible = false;
        _buttonPlay.x = _buttonOk.x;
        _buttonPlay.y = _buttonOk.y;


        _buttonHowToPlay = new ButtonSimple(RocknrollGUI.LoadTexture("btn_como_jogar_out"), RocknrollGUI.LoadTexture("btn_como_jogar_over"), RocknrollGUI.LoadTexture("btn_como_jogar_over"));
        // Right-aligned to the 900 edge at y 420, level with the ranking button on the left.
        _buttonHowToPlay.x = 900f - _buttonHowToPlay.width;
        _buttonHowToPlay.y = 420;
        AddChild(_buttonHowToPlay);

        _voltar = new ButtonSimple(RocknrollGUI.LoadTexture("btn_voltar"), RocknrollGUI.LoadTexture("btn_voltar_over"), RocknrollGUI.LoadTexture("btn_voltar_over"));
        _voltar.x = 900f - _voltar.width - 4;
        _voltar.y = 60;
        AddChild(_voltar);

        _buttonRank = new ButtonSimple(RocknrollGUI.LoadTexture("btn_rank"), RocknrollGUI.LoadTexture("btn_rank_over"), RocknrollGUI.LoadTexture("btn_rank_over"));
        _buttonRank.x = _top.x + 10;
        _buttonRank.y = 420;
        AddChild(_buttonRank);
    }

    public void ShowOk(bool isPlay)
    {
        // Both branches dock the footer the same way, 0.5 s for y and 1 s for alpha; they differ
        // only in which button is visible, and Play's alpha is reset to 1.
        if (!isPlay)
        {
            _buttonPlay.visible = false;
            _buttonOk.visible = true;

            ByteTween.Add<float>(_footer, "y", 500f - _footer.height, 0.5f, 0, CubicEase.Out);
            ByteTween.Add<float>(_footer, "alpha", 1, 1f, 0f, CubicEase.Out);
        }
        else
        {
            _buttonPlay.visible = true;
            _buttonPlay.alpha = 1f;
            _buttonOk.visible = false;

            ByteTween.Add<float>(_footer, "y", 500f - _footer.height, 0.5f, 0, CubicEase.Out);
            ByteTween.Add<float>(_footer, "alpha", 1, 1f, 0f, CubicEase.Out);
        }
    }

    public void HideOk()
    {
        // Fades over 1 s while moving to y 1200; the buttons keep their visible state for the next
        // ShowOk.
        ByteTween.Add<float>(_footer, "alpha", 0f, 1f, 0f, CubicEase.Out);
        ByteTween.Add<float>(_footer, "y", 1200f, 1, 0f, CubicEase.Out);
    }

    public void HideVoltar()
    {
        // Only fades the button out over 1 s; its visible flag is left as it is.
        ByteTween.Add<float>(_voltar, "alpha", 0f, 1f, 0f, CubicEase.Out);
    }

    public void ShowVoltar()
    {
        ByteTween.Add<float>(_voltar, "alpha", 1f, 0.5f, 0f, CubicEase.In);
    }

    public void Show()
    {
        // Reverses Hide by sliding the header from minus its height back to y 0.
        ByteTween.Add<float>(_top, "y", 0f, 0.5f, 0f, CubicEase.Out);
        ByteTween.Add<float>(_top, "alpha", 1f, 1f, 0f, CubicEase.Out);
    }

    public void Hide(bool isNow)
    {
        // Hide(true) runs just before the race level loads and hides every element and screen at
        // once; Hide(false) only resets the header and footer to their start positions for a later
        // Show.
        if (isNow)
        {
            // An alpha just below zero and a y of minus the height put the header fully out of
            // view.
            _top.alpha = -0.1f;
            _top.y = -_top.height;

            _footer.alpha = -0.1f;

            _top.visible = false;
            _footer.visible = false;

            _buttonHowToPlay.visible = false;
            _buttonRank.visible = false;
            
            _buttonOk.visible = false;
            _buttonPlay.visible = false;
            _voltar.visible = false;


            number_players.visible = false;
            select_car.visible = false;
            select_nivel.visible = false;
            select_quality.visible = false;
            select_track.visible = false;
            how_to_play.visible = false;
            ranking.visible = false;
            _iconInterface.visible = false;
        }
        else
        {
            _top.alpha = -0.1f;
            _top.y = -_top.height;

            _footer.alpha = -0.1f;
        }
    }
}
