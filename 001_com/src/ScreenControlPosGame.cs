/*
 * Builds the screen shown between races: either a track picker for the next race or the
 * end-of-game form for sending scores. Init decides which by counting
 * GameManager.PistasConcluidas, sets Scene to 1 (pick) or 2 (end), and must run before
 * LoadBaseInterface, which reads Scene to choose the footer button and the close dialog. The play
 * button stores the selected track, empties the stage and loads the "cena" level. The send button
 * passes names, emails, points and track times to DataSend and, on its COMPLETE event, loads the
 * "interface" level.
 */
using UnityEngine;
using System.Linq;
using System;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.system;
using com.branevia.events;


class ScreenControlPosGame : GUIContainer
{	
	/// <summary>
	/// Created only when Scene is 2; the send handler reads its inputs, and that button is only
	/// attached in that case.
	/// </summary>
	private EndGame _endGame;
	GUISprite _top;
	GUISprite _footer;

	
	ButtonSimple _buttonPlay;
	ButtonSimple _buttonEnviar;

	/// <summary>
	/// Stays 0 until Init sets it to 1 or 2.
	/// </summary>
	int Scene;
	SelectTrack st;

	IconsInterface _iconInterface;

	public ScreenControlPosGame():base()
	{

		Init();
		LoadBaseInterface();
	}

	public override float width
	{
		get
		{
			// Fixed size used to centre the footer and the close dialogs.
			return 900;
		}
		set
		{
			base.width = value;
		}
	}

	public override float height
	{
		get
		{
			return 500;
		}
		set
		{
			base.height = value;
		}
	}

	public void LoadBaseInterface()
	{

	
		//_top
		_top = new GUISprite(RocknrollGUI.LoadTexture("top"));
		AddChild(_top);
		_top.mouseEnabled = false;
		
		//_footer
		_footer = new GUISprite(RocknrollGUI.LoadTexture("footer"));
		AddChild(_footer);
		// Starts at 600, below the 500-high area; Show tweens it up to 500 minus its height.
		_footer.y = 600;		
		_footer.x = (width - _footer.width) / 2;
		  
		_buttonEnviar = new ButtonSimple(RocknrollGUI.LoadTexture("btn_enviar"), RocknrollGUI.LoadTexture("btn_enviar_over"), RocknrollGUI.LoadTexture("btn_enviar_over"));
		_buttonEnviar.x = (_footer.width - _buttonEnviar.width) / 2;
		_buttonEnviar.y = _footer.height - _buttonEnviar.height;
		// The button is created in every case so its listener can be attached, but only shown in
		// Scene 2.
		if(Scene == 2)
			_footer.AddChild(_buttonEnviar);
		
		//_buttonPlay
		_buttonPlay = new ButtonSimple(RocknrollGUI.LoadTexture("btn_jogar_out"), RocknrollGUI.LoadTexture("btn_jogar_over"), RocknrollGUI.LoadTexture("btn_jogar_over"));
		if(Scene == 1)
			_footer.AddChild(_buttonPlay);
		_buttonPlay.x = (_footer.width - _buttonPlay.width) / 2;
		_buttonPlay.y = _footer.height - _buttonPlay.height;
		_buttonPlay.AddListener(GUIMouseEventType.MOUSE_UP,delegate(GUIBaseEvent be){
			// A PistaSelected of 0 means no track is chosen, and the click does nothing.
			if(st._tracks.PistaSelected != 0)
			{
				GameManager.Track = st._tracks.PistaSelected;
				st.Hide(false);
				
				_top.visible = false;
				_footer.visible = false;
				// Removes from the last index down so removals do not shift the indices still to
				// visit.
				for(int i = GUIStage.stage.childCount - 1; i >= 0; i--)
				{
					GUIStage.stage.RemoveChildAt(i);
				}
				GameManager.Border.visible = false;
				GameManager.BorderFullScreen.visible = false;
				GameManager.Loader.Show();
				Timer.TimedFunction(1, ()=>{	
					Application.LoadLevel("cena");
				});
			}						
		});

		DataSend data = new DataSend();

		AddChild(data);
		
		//_buttonEnviar
		_buttonEnviar.AddListener(GUIMouseEventType.MOUSE_UP, delegate(GUIBaseEvent be){
			// A NumPlayers other than 1 or 2 sends nothing, though the result listeners below are
			// still set.
			switch(GameManager.NumPlayers)
			{
			case 1:
				// A false return puts data.error on screen at once; a true return clears it, and
				// the COMPLETE or ERROR events set the text later.
				if(data.SendPoints(_endGame._inputPlayer1.text, _endGame._inputEmail1.text, getPlayer(0).AcumulatedPoints, getPlayer(0).timePistas, GameManager.Dificuldade))
				{	
					_endGame.Error.text = ("");
				}else
					_endGame.Error.text = (data.error);
				break;
			case 2:
				if(data.SendPoints(_endGame._inputPlayer1.text, _endGame._inputPlayer2.text, _endGame._inputEmail1.text, _endGame._inputEmail2.text, getPlayer(0).AcumulatedPoints,getPlayer(1).AcumulatedPoints, getPlayer(0).timePistas, getPlayer(1).timePistas, GameManager.Dificuldade))
				{	
					_endGame.Error.text = ("");
				}else
					_endGame.Error.text = (data.error);
				break;
			}

			// These listeners are set again on every click, replacing those of an earlier click;
			// the success handler clears both event types once it fires.
			data.RemoveAllListeners((int)DataSendEvents.COMPLETE);
			data.RemoveAllListeners((int)DataSendEvents.ERROR);
			data.AddListener((int)DataSendEvents.COMPLETE, delegate(GUIBaseEvent ev){
				data.RemoveAllListeners((int)DataSendEvents.COMPLETE);
				data.RemoveAllListeners((int)DataSendEvents.ERROR);
				_endGame.Error.text = "Dados enviados com sucesso!";
				// The success message stays for 1 second, then the loader shows for 1.7 more
				// before this screen is removed and the "interface" level loads.
				Timer.TimedFunction(1, ()=>{		
					GameManager.Border.visible = false;
					GameManager.BorderFullScreen.visible = false;
					GameManager.Loader.Show();
					Timer.TimedFunction(1.7f, ()=>{	
						GUIStage.stage.RemoveChild(this);
						Application.LoadLevel("interface");
					});
				});
			});
			data.AddListener((int)DataSendEvents.ERROR, delegate(GUIBaseEvent ev){
				_endGame.Error.text = data.error;
			});
		});

		//_iconInterface

		_iconInterface = new IconsInterface();
		_iconInterface.x = 860;
		_iconInterface.y = 25;
		AddChild(_iconInterface);

		AcceptWin aw = new AcceptWin();
		AddChild(aw);
		aw.visible = false;
		aw.alpha = 1f;

		//_windowClose

		WindowClose wc = new WindowClose();
		AddChild(wc);
		wc.visible = false; 
		wc.alpha = 1f;

		// In Scene 2 the close icon opens WindowClose; otherwise it opens AcceptWin.
		if(Scene == 2)
			_iconInterface.AddListener((int)IconsInterfaceEvents.CLOSE,delegate(GUIBaseEvent be){
				wc.visible = true;
				wc.alpha = 1;
				// Centres a 535 by 222 dialog in the 900 by 500 area: x = 182.5, y = 139.
				wc.x = (width - 535) / 2;
				wc.y = (height - 222) / 2;
			});
		else
			_iconInterface.AddListener((int)IconsInterfaceEvents.CLOSE,delegate(GUIBaseEvent be){
				aw.visible = true;
				aw.alpha = 1;
				aw.x = (width - 535) / 2;
				aw.y = (height - 222) / 2;
			});
	}

	/// <summary>
	/// Searches only the first four entries of GameManager.users for a matching idPlayer, so that
	/// array needs at least four; with no match it returns a new CarUserManager(0,0).
	/// </summary>
	public CarUserManager getPlayer(int player)
	{
		for(int i = 0; i < 4; i++)
		{
			if(GameManager.users[i].idPlayer == player)
				return GameManager.users[i];
		}
		return new CarUserManager(0,0);
	}

	void Init()
	{
		GameManager.scene = 2;


		GameManager.InitSound();

		st = new SelectTrack();
		
		// Counts every entry, duplicates included, so four entries always lead to the end screen.
		if(GameManager.PistasConcluidas.Count < 4)
		{
			Scene = 1;


			// Track numbers repeat every four: 1, 5 and 9 disable track1, 2, 6 and 10 disable
			// track2, and so on; for example 6 disables track2.
			foreach(int pista in GameManager.PistasConcluidas)
			{
				switch(pista)
				{
				case 1:
				case 5:
				case 9:
					st._tracks.track1.IsActive = false;
					st._tracks.track1.IsDesactived = true;
					break;
				case 2:
				case 6:
				case 10:
					st._tracks.track2.IsActive = false;
					st._tracks.track2.IsDesactived = true;
					break;
				case 3:
				case 7:
				case 11:
					st._tracks.track3.IsActive = false;
					st._tracks.track3.IsDesactived = true;
					break;
				case 4:
				case 8:
				case 12:
					st._tracks.track4.IsActive = false;
					st._tracks.track4.IsDesactived = true;
					break;
				}
			}


			// Preselects the first track, in order 1 to 4, that is not disabled, and sets Track to
			// its slot plus 4 per difficulty step above 1; track3 at Dificuldade 2 gives 7. A
			// Dificuldade outside 1 to 3 leaves Track unchanged, and if all four are disabled
			// nothing is preselected.
			if(!st._tracks.track1.IsDesactived)
			{				
				st._tracks.track1.Dispatch(GUIMouseEventType.CLICK);
				switch(GameManager.Dificuldade)
				{
				case 1:
					GameManager.Track = 1;
					break;
				case 2:
					GameManager.Track = 5;
					break;
				case 3:
					GameManager.Track = 9;
					break;
				}
			}else if(!st._tracks.track2.IsDesactived)
			{				
				st._tracks.track2.Dispatch(GUIMouseEventType.CLICK);
				switch(GameManager.Dificuldade)
				{
				case 1:
					GameManager.Track = 2;
					break;
				case 2:
					GameManager.Track = 6;
					break;
				case 3:
					GameManager.Track = 10;
					break;
				}
			}else if(!st._tracks.track3.IsDesactived)
			{
				st._tracks.track3.Dispatch(GUIMouseEventType.CLICK);
				switch(GameManager.Dificuldade)
				{
				case 1:
					GameManager.Track = 3;
					break;
				case 2:
					GameManager.Track = 7;
					break;
				case 3:
					GameManager.Track = 11;
					break;
				}

			}else if(!st._tracks.track4.IsDesactived)
			{
				st._tracks.track4.Dispatch(GUIMouseEventType.CLICK);
				switch(GameManager.Dificuldade)
				{
				case 1:
					GameManager.Track = 4;
					break;
				case 2:
					GameManager.Track = 8;
					break;
				case 3:
					GameManager.Track = 12;
					break;
				}
			}

			// Hides instantly first so Show fades the picker in from an invisible state.
			st.Hide(true);
			AddChild(st);
			st.Show();
		}else
		{
			Scene = 2;

			_endGame = new EndGame(GameManager.NumPlayers);
			AddChild(_endGame);
			// Same instant hide before Show as the picker, so the end form also fades in.
			_endGame.Hide(true);
			_endGame.Show();			
		}

		
		stage.AddListener(GUIStageEventType.RESIZE,delegate(GUIBaseEvent be){

		});
	}

	#region public methods
	public void Hide(bool isNow)
	{
		// The instant branch moves the top bar up by 300 and makes it transparent, the state Show
		// animates from.
		if(isNow)
		{
			_top.y = -300;
			_top.alpha = 0;		
		}else
		{
			ByteTween.Add(_top,"y",-300,1,0,CubicEase.Out);
			ByteTween.Add(_top,"alpha",0,1,0,CubicEase.Out);
		}
	}

	public void Show()
	{
		ByteTween.Add(_top,"y",0,0.5f,0,CubicEase.Out);
		ByteTween.Add(_top,"alpha",1,1,0,CubicEase.Out);

		ByteTween.Add(_footer,"y",500 - _footer.height ,0.5f,0,CubicEase.Out);
	}
	#endregion

}
