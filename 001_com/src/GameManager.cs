/*
 * Holds game-wide static state: player settings, Track, Dificuldade, Qualidade and the per-player
 * lists. It owns the loading screen and two border sprites, built on first read. Every later read
 * removes each from the stage and adds it again. Init must run before users or finalCorrida are
 * read, since it fills them and starts the looping music.
 */
using com.branevia.gui;
using com.branevia.events;
using System.Collections.Generic;
using UnityEngine;
using com.branevia.manager;


class GameManager
{	
	public static AudioSource trilhaTelaSelecao;
	public static int scene;
	public static int NumPlayers;
	public static int CarPlayer1;
	public static int CarPlayer2;
	private static Loading _loader;
	private static GUISprite _border; 
	public static ScreenControl ScreenControl;

	public static ScreenControlPosGame ScreenControlPosGame;
	private static GUISprite _borderFullscreen; 
	public static int Qualidade;
	
	public static List<int> PistasConcluidas;
	public static List<CarUserManager> users;
	public static List<PointsFinalCorrida> finalCorrida;
  

	public static int _track = 1;
	public static int Track {
		get {
			return _track;
		}
		set {
			_track = value;
		}
	}


	public static int Dificuldade = 1;
	
	public static Loading Loader
	{
		get
		{
			if (_loader == null)
			{
				_loader = new Loading();
				GUIStage.stage.AddChild(_loader);
			}
			else
			{
				GUIStage.stage.RemoveChild(_loader);
				GUIStage.stage.AddChild(_loader);
			}
			return _loader;
		}
	}
	
	public static GUISprite Border
	{
		get
		{
			if (_border == null)
			{
				
				_border = new GUISprite(RocknrollGUI.LoadTexture("border"));
				GUIStage.stage.AddChild(_border);
				_border.mouseEnabled = false;
				
				// Registered once when the sprite is made; it centres the border on every stage
				// resize, e.g. stage width 1000 and border width 800 give x = 100.
				GUIStage.stage.AddListener(GUIStageEventType.RESIZE, delegate(GUIBaseEvent be) 
					{ 
						_border.x = (GUIStage.stage.width - _border.width) / 2f;
						_border.y = (GUIStage.stage.height - _border.height) / 2f;
					});
			}
			else

			{
				GUIStage.stage.RemoveChild(_border);
				GUIStage.stage.AddChild(_border);
			}
			return _border;
		}
		set
		{
			// The new value is not added to the stage here; a null value makes the next get build
			// a fresh sprite.
			GUIStage.stage.RemoveChild(_border);
			_border = value;
		}
	}

	public static GUISprite BorderFullScreen
	{
		get
		{
			if (_borderFullscreen == null)
			{
				_borderFullscreen = new GUISprite(RocknrollGUI.LoadTexture("border_fullscreen"));
				GUIStage.stage.AddChild(_borderFullscreen);
				_borderFullscreen.mouseEnabled = false;
				
				GUIStage.stage.AddListener(GUIStageEventType.RESIZE, delegate(GUIBaseEvent be) 
				                           { 
					// The null check lets this listener keep running after the property is set to
					// null.
					if (_borderFullscreen != null)
					{
						_borderFullscreen.x = (GUIStage.stage.width - _borderFullscreen.width) / 2f;
						_borderFullscreen.y = (GUIStage.stage.height - _borderFullscreen.height) / 2f;
					}
				});
			}
			else
				
			{
				GUIStage.stage.RemoveChild(_borderFullscreen);
				GUIStage.stage.AddChild(_borderFullscreen);
			}
			// Every read dispatches RESIZE, so all stage resize listeners run again, this centring
			// included.
			GUIStage.stage.Dispatch(GUIStageEventType.RESIZE);
			return _borderFullscreen;
		}
		set
		{
			GUIStage.stage.RemoveChild(_borderFullscreen);
			_borderFullscreen = value;
		}
	}

	public static void Init()
	{
		PistasConcluidas = new List<int>();
		
		users = new List<CarUserManager>(4);
		finalCorrida = new List<PointsFinalCorrida>();
		// Four slots are always made, ids 0 to 3 with car 0, whatever NumPlayers holds.
		for(int i = 0; i < 4; i++)
		{
			users.Add (new CarUserManager(0,i));
			finalCorrida.Add(new PointsFinalCorrida(i,i,i,i));
			
		}
		
		InitSound();
		

	}

	public static void InitSound()
	{
		// Each call creates another GameObject with its own playing AudioSource.
		GameObject _trilha = new GameObject("trilha");
		trilhaTelaSelecao = _trilha.AddComponent<AudioSource>();
		trilhaTelaSelecao.clip = RocknrollGUI.AssetsAudio["BRIMERA Game Tela Selecao T30 Op01 250110 16Bit"];
		trilhaTelaSelecao.loop = true;
		trilhaTelaSelecao.volume = 0.5f;
		trilhaTelaSelecao.Play();

	}
}
