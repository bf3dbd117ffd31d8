/*
 * Builds an end-of-game panel where one or two players type a name and an e-mail, and animates
 * that panel in and out. The constructor stores the player count, creates every sprite and text
 * field in Init, then lays them out in Positione. The second player's backgrounds and fields, and
 * both player labels, are created in every case but only added as children when the count is 2.
 * Show and Hide chain tweens through timers, so elements fade in top-down and fade out bottom-up.
 * Each input drops its placeholder on its first click, and Error is a public red line that starts
 * empty.
 */
using com.branevia.events;
using com.branevia.gui;
using com.branevia.math;
using com.branevia.motion;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.system;

class EndGame : GUIContainer
{

	/// <summary>
	/// Only the value 2 changes anything; any other count gets the single-player layout and
	/// children.
	/// </summary>
	private int _numPlayers;
	private GUISprite _back;
	private GUISprite _title;
	private GUITextField _player1;
	private GUITextField _player2;
	private GUITextField _insiraSeuNome;
	
	public GUISprite _backInputUser1;
	public GUISprite _backInputEmailUser1;
	public GUISprite _backInputUser2;
	public GUISprite _backInputEmailUser2;
	
	public GUITextField _inputPlayer1;
	public GUITextField _inputPlayer2;
	public GUITextField _inputEmail1;
	public GUITextField _inputEmail2;
	public GUITextField Error;

	/// <summary>
	/// Init has to run before Positione, because Positione reads the widths and heights of the
	/// sprites that Init creates.
	/// </summary>
	public EndGame(int p_num_player)
	{
		_numPlayers = p_num_player;
		Init ();
		Positione();
	}
	
	#region variables API
	
	/// <summary>
	/// Width reads and writes only the background sprite, so setting it resizes _back without
	/// moving or resizing the other children.
	/// </summary>
	public override float width
	{
		get { return(_back.width); }
		set { _back.width = value; }
	}
	
	/// <summary>
	/// The getter reads the background's height, but the setter goes to the base container, not to
	/// _back.
	/// </summary>
	public override float height
	{
		get { return _back.height; }
		set { base.height = value; }
	}
	  
	#endregion
	
	
	
	private void Init()
	{
		_back = new GUISprite(RocknrollGUI.LoadTexture("back_fim_corrida"));
		AddChild (_back);
		
		_insiraSeuNome = new GUITextField();
		_insiraSeuNome.text = "INSIRA SEU NOME AQUI PARA REGISTRAR SEUS PONTOS.";
		_insiraSeuNome.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		_insiraSeuNome.autoSize = TextFieldAutoSize.CENTER_BOTTOM;
		AddChild(_insiraSeuNome);
		
		_title = new GUISprite(RocknrollGUI.LoadTexture("text_fim_jogo"));
		AddChild (_title);	
		
		_backInputUser1 = new GUISprite(RocknrollGUI.LoadTexture("back_textField"));
		_backInputEmailUser1 = new GUISprite(RocknrollGUI.LoadTexture("back_textField"));
		AddChild (_backInputUser1);
		AddChild (_backInputEmailUser1);
		
		// Both second-player backgrounds are always created, because Positione and the tweens in
		// Show and Hide use them unconditionally. They are attached only in two-player mode.
		_backInputUser2 = new GUISprite(RocknrollGUI.LoadTexture("back_textField"));
		_backInputEmailUser2 = new GUISprite(RocknrollGUI.LoadTexture("back_textField"));
		
		if(_numPlayers == 2)
		{
			AddChild (_backInputUser2);
			AddChild (_backInputEmailUser2);
		}
		
		// Both labels are added only for two players, so a single player sees no "PLAYER" label.
		_player1 = new GUITextField();
		_player1.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		_player1.autoSize = TextFieldAutoSize.CENTER_BOTTOM;
		_player1.text = "PLAYER 1";
		_player1.color = new XColor(126,201,255);
		
		_player2 = new GUITextField();
		_player2.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		_player2.autoSize = TextFieldAutoSize.CENTER_BOTTOM;
		_player2.text = "PLAYER 2";
		_player2.color = new XColor(0,255,241);
		
		if(_numPlayers == 2)
		{
			AddChild (_player1);
			AddChild (_player2);
		}
				
		_inputPlayer1 = new GUITextField();
		_inputPlayer1.type = TextFieldType.INPUT;
		_inputPlayer1.autoSize = TextFieldAutoSize.NONE;
		_inputPlayer1.aligment = TextFieldAligment.LEFT_BOTTOM;
		// All four inputs take their width from _backInputUser1. All four backgrounds use the same
		// texture, so their widths match.
		_inputPlayer1.width = _backInputUser1.width;
		_inputPlayer1.height = 18f;
		_inputPlayer1.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		_inputPlayer1.singleLine = true;
		_inputPlayer1.maxLength = 45;
		// This placeholder stays until the first click, when clearInput empties it.
		_inputPlayer1.text = "Nome";
		_inputPlayer1.color = XColor.white;
		_inputPlayer1.cursorColor = XColor.white;
		
		_inputEmail1 = new GUITextField();
		_inputEmail1.type = TextFieldType.INPUT;
		_inputEmail1.autoSize = TextFieldAutoSize.NONE;
		_inputEmail1.aligment = TextFieldAligment.LEFT_BOTTOM;
		_inputEmail1.width = _backInputUser1.width;
		_inputEmail1.height = 18f;
		_inputEmail1.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		_inputEmail1.singleLine = true;
		_inputEmail1.maxLength = 45;
		_inputEmail1.text = "E-mail";
		_inputEmail1.color = XColor.white;
		_inputEmail1.cursorColor = XColor.white;
		
		AddChild(_inputPlayer1);
		AddChild(_inputEmail1);
		
		_inputPlayer2 = new GUITextField();
		_inputPlayer2.type = TextFieldType.INPUT;
		_inputPlayer2.autoSize = TextFieldAutoSize.NONE;
		_inputPlayer2.aligment = TextFieldAligment.LEFT_BOTTOM;
		_inputPlayer2.width = _backInputUser1.width;
		_inputPlayer2.height = 18f;
		_inputPlayer2.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		_inputPlayer2.singleLine = true;
		_inputPlayer2.maxLength = 45;
		_inputPlayer2.text = "Nome";
		_inputPlayer2.color = XColor.white;
		_inputPlayer2.cursorColor = XColor.white;
		
		_inputEmail2 = new GUITextField();
		_inputEmail2.type = TextFieldType.INPUT;
		_inputEmail2.autoSize = TextFieldAutoSize.NONE;
		_inputEmail2.aligment = TextFieldAligment.LEFT_BOTTOM;
		_inputEmail2.width = _backInputUser1.width;
		_inputEmail2.height = 18f;
		_inputEmail2.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		_inputEmail2.singleLine = true;
		_inputEmail2.maxLength = 45;
		_inputEmail2.text = "E-mail";
		_inputEmail2.color = XColor.white;
		_inputEmail2.cursorColor = XColor.white;
		
		// Listeners are attached to the second player's fields too, even when those fields are
		// never added.
		_inputPlayer1.AddListener(GUIMouseEventType.CLICK, clearInput);
		_inputEmail1.AddListener(GUIMouseEventType.CLICK, clearInput);
		
		_inputPlayer2.AddListener(GUIMouseEventType.CLICK, clearInput);
		_inputEmail2.AddListener(GUIMouseEventType.CLICK, clearInput);
		
		if(_numPlayers == 2)
		{
			AddChild (_inputPlayer2);
			AddChild (_inputEmail2);	
		}
		
		// The fixed 900 width feeds the centring formula for Error in Positione.
		Error = new GUITextField();
		Error.type = TextFieldType.OUTPUT;
		Error.autoSize = TextFieldAutoSize.CENTER;
		Error.width = 900f;
		Error.aligment = TextFieldAligment.LEFT_BOTTOM;
		Error.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Bold");
		Error.singleLine = true;
		Error.maxLength = 45;
		Error.text = "";
		Error.color = XColor.red;
		AddChild (Error);
	}
	
	private void clearInput(GUIBaseEvent be)
	{
		// currentTarget is the field that owns the listener, so one handler can serve all four
		// inputs.
		GUITextField _input = (GUITextField)be.currentTarget;
		_input.text = "";
		// Dropping every click listener makes the clear happen once. Later clicks keep what the
		// player typed.
		_input.RemoveAllListeners((int)GUIMouseEventType.CLICK);
	}
	
	private void Positione()
	{
		// Each element is centred as (background width − element width) / 2. For example, a
		// 1000-wide back and a 400-wide element give x = 300.
		_insiraSeuNome.x = (_back.width - _insiraSeuNome.width)/2;
		_insiraSeuNome.y = 152;
		
		_title.y = 100;
		_title.x = (_back.width - _title.width)/2;
		
		_backInputUser1.x = (_back.width - _backInputUser1.width)/2;
		_backInputEmailUser1.x = (_back.width - _backInputEmailUser1.width)/2;
		
		_backInputUser2.x = (_back.width - _backInputUser2.width)/2;
		_backInputEmailUser2.x = (_back.width - _backInputEmailUser2.width)/2;
		
		if(this._numPlayers == 2)
		{
			// In two-player mode each e-mail background sits 10 px up into the name background
			// above it. With a height of 50, the e-mail row starts at 200 + 50 − 10 = 240.
			_backInputUser1.y = 200;
			_backInputEmailUser1.y = 200 + _backInputUser1.height - 10;
			
			_backInputUser2.y = 300;
			_backInputEmailUser2.y = 300 + _backInputUser2.height - 10;
		}
		else
		{
			// A single player's rows start higher, at 170, since no labels are shown above them.
			_backInputUser1.y = 170;
			_backInputEmailUser1.y = 170 + _backInputUser1.height - 10;
		}
		
		_player1.x = (_back.width - _player1.width)/2;
		_player1.y = 190;
		
		_player2.x = (_back.width - _player2.width)/2;
		_player2.y = 290;
		
		// Each input sits 15 px below the top of its background sprite.
		_inputPlayer1.x = _backInputUser1.x;
		_inputPlayer1.y = _backInputUser1.y + 15;
		
		_inputEmail1.x = _backInputEmailUser1.x;
		_inputEmail1.y = _backInputEmailUser1.y + 15;
		
		_inputPlayer2.x = _backInputUser2.x;
		_inputPlayer2.y = _backInputUser2.y + 15;
		
		_inputEmail2.x = _backInputEmailUser2.x;
		_inputEmail2.y = _backInputEmailUser2.y + 15;
		
		Error.x = (_back.width - Error.width)/2;
		Error.y = 400;
	}

	/// <summary>
	/// With isNow true, everything snaps to zero alpha, or zero scaleY for the title, and the panel
	/// hides at once. Those zero values are what Show tweens up from. Error is never touched here.
	/// </summary>
	public void Hide(bool isNow)
	{
		
		if(isNow)
		{
			this.visible = false;
			_title.scaleY = 0f;
			_backInputUser1.alpha = 0f;
			_backInputEmailUser1.alpha = 0f;
			_backInputUser2.alpha = 0f;
			_backInputEmailUser2.alpha = 0f;
			_inputEmail1.alpha = 0f;
			_inputEmail2.alpha = 0f;
			_inputPlayer1.alpha = 0f;
			_inputPlayer2.alpha = 0f;
			_player1.alpha = 0f;
			_player2.alpha = 0f;
			_insiraSeuNome.alpha = 0f;
		}
		else
		{		
			// The fade-out runs in reverse order: second player first, then the first player after
			// 0.4 s, then the title and prompt after another 0.4 s.
			ByteTween.Add(_player2, "alpha", 0f, 0.4f, 0.0f, CubicEase.Out);
			ByteTween.Add(_backInputUser2, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
			ByteTween.Add(_backInputEmailUser2, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
			ByteTween.Add(_inputPlayer2, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
			ByteTween.Add(_inputEmail2, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
			
			Timer.TimedFunction(0.4f, delegate() 
			{
				ByteTween.Add(_player1, "alpha", 0f, 0.4f, 0.0f, CubicEase.Out);
				ByteTween.Add(_backInputUser1, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
				ByteTween.Add(_backInputEmailUser1, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
				ByteTween.Add(_inputPlayer1, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
				ByteTween.Add(_inputEmail1, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out);
				
				Timer.TimedFunction(0.4f, delegate() 
				{
					ByteTween.Add(_title, "scaleY", 0f, 0.5f, 0.0f, CubicEase.Out);
					// The panel only turns invisible when the prompt's tween ends, about 0.8 + 0.5
					// = 1.3 s after the call.
					ByteTween.Add(_insiraSeuNome, "alpha", 0f, 0.5f, 0.0f, CubicEase.Out).AddListener(TweenEventType.FINISHED, delegate(TweenEvent te) 
					{
						this.visible = false;
					});
					
				});
			 });
			
			// The name texts are cleared at call time, while the fades are still running; the
			// e-mail texts are left as they are.
			_inputPlayer1.text = "";
			_inputPlayer2.text = "";
		}
	}
	
	/// <summary>
	/// Show turns the panel visible at once, then tweens alpha and scale up to 1 in three groups
	/// 0.4 s apart. The last group finishes around 1.3 s. The fade only shows if the values start
	/// below 1, as they do after a Hide.
	/// </summary>
	public void Show()
	{
		this.visible = true;
		
		ByteTween.Add(_title, "scaleY", 1f, 0.5f, 0.0f, CubicEase.Out);
		ByteTween.Add(_insiraSeuNome, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
		
		Timer.TimedFunction(0.4f, delegate() 
		{
			ByteTween.Add(_player1, "alpha", 1f, 0.4f, 0.0f, CubicEase.In);
			ByteTween.Add(_backInputUser1, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
			ByteTween.Add(_backInputEmailUser1, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
			
			ByteTween.Add(_inputPlayer1, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
			ByteTween.Add(_inputEmail1, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
			
			Timer.TimedFunction(0.4f, delegate(){ 
				// These second-player tweens run in single-player mode as well, on objects that
				// were never added as children.
				ByteTween.Add(_player2, "alpha", 1f, 0.4f, 0.0f, CubicEase.In);
				ByteTween.Add(_backInputUser2, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
				ByteTween.Add(_backInputEmailUser2, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
				
				ByteTween.Add(_inputPlayer2, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
				ByteTween.Add(_inputEmail2, "alpha", 1f, 0.5f, 0.0f, CubicEase.In);
			});
        });
	}
}
