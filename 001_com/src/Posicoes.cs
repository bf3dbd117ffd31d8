/*
 * Builds a four-row race standings panel. Posicoes takes the top four entries and makes one
 * Posicao row for each: for a partial standing from a sorted copy of GameManager.users, and for
 * the final one from GameManager.finalCorrida sorted in place. Each Posicao lays out a bar, an
 * arrow, the place number, the time, the points and a car-name sprite, and marks the current user
 * in yellow with a glow texture. Show opens the masked background and fades the rows in one by
 * one; Hide reverses this, and both dispatch FINISH on a timer.
 */
using com.branevia.gui;

class Posicao : GUIContainer {

	//Fundo
	private GUISprite _back;
	
	private GUISprite _seta;

	private GUISprite _nameCar;

	private GUITextField _pos;

	private GUITextField _time;

	private GUITextField _points;
	
	/// <summary>
	/// When true the row uses the glow car texture and yellow text; Show reads it again to reset
	/// the colors.
	/// </summary>
	public bool currentUser;

    public Posicao(int pos, int id_user, float time, int points,bool p_currentUser) {

		currentUser = p_currentUser;

		_back = new GUISprite(RocknrollGUI.LoadTexture("barra_posicao"));
		this._back.y = 10;
		AddChild(_back);

		_seta = new GUISprite(RocknrollGUI.LoadTexture("seta_pos"));
		this._seta.y = 0;
		this._seta.x = 20;
		AddChild(_seta);

		_pos = new GUITextField();
		_pos.text = pos.ToString();
		this._pos.x = 10;
		this._pos.y = 5;
		AddChild(_pos);

		_time = new GUITextField();
		_time.text = FormatTime(time);
		// Time starts at half the bar width and points sit 100 px from its right end, so both
		// follow the loaded texture size.
		this._time.x = _back.width / 2;
		this._time.y = 7;
		AddChild(_time);

		_points = new GUITextField();
		_points.text = points.ToString() + " pts";
		this._points.x = _back.width -100;
		this._points.y = 7;
		AddChild(_points);

		string carText = "";
		// Picks the car-name texture from the user's Car index; 0 and 1 map to the same texture.
		switch( GameManager.users[id_user].Car ){
		case 0:
			carText = "car_text_thunder";
			break;
		case 1:
			carText = "car_text_thunder";
			break;
		case 2:
			carText = "car_text_gtx_beta";
			break;
		case 3:
			carText = "car_text_flash";
			break;
		case 4:
			carText = "car_text_runner";
			break;
		}

		if( currentUser ){
			// The marked variant is loaded by suffix, e.g. car_text_flash becomes
			// car_text_flash_glow.
			carText += "_glow";
		}

		_nameCar = new GUISprite(RocknrollGUI.LoadTexture(carText));
		this._nameCar.x = 30;
		this._nameCar.y = -34;
		AddChild(_nameCar);

		if( currentUser ){
			_time.color = new com.branevia.math.XColor(253, 253, 104);
			_points.color = new com.branevia.math.XColor(253, 253, 104);
		} else {
			_time.color = new com.branevia.math.XColor(109, 213, 254);
			_points.color = new com.branevia.math.XColor(109, 213, 254);
		}

		FormatTexts();
	}

	/// <summary>
	/// Size is read from the background bar so layout follows the texture; set only forwards to the
	/// base and does not change what get returns.
	/// </summary>
	override public float width { get { return _back.width; } set { base.width = value; } }
	override public float height { get { return _back.height; } set { base.height = value; } }

	private void FormatTexts() {
		_time.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Black");
		_points.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Black");
		_pos.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Black");

		_time.autoSize = TextFieldAutoSize.BOTH_DIRECTIONS;
		_points.autoSize = TextFieldAutoSize.BOTH_DIRECTIONS;
		_pos.autoSize = TextFieldAutoSize.BOTH_DIRECTIONS;
	}

	/// <summary>
	/// Formats seconds as minutes:seconds:hundredths, truncating rather than rounding. For 75.5 s,
	/// minutos is 1, segundos is 15 and the fraction gives 500 ms, so the result is 1:15:50.
	/// </summary>
	private string FormatTime(double p_seconds){
		//Transformar pra milisegundos	
		int minutos = (int)p_seconds / 60;
		int segundos = (int)p_seconds % 60;

		string milisec = ((int)( System.Math.Truncate( ( p_seconds - System.Math.Truncate(p_seconds) ) *1000) )).ToString();
		// Pads to three digits and then keeps the first two, so the last field shows hundredths: 7
		// ms becomes 007 then 00, and 456 becomes 45.
		if( milisec.Length < 3 ){
			milisec = milisec.PadLeft(3, '0');
		} 

		if( milisec.Length > 2 ){
			milisec = milisec.Substring(0,2);
		} 

		string secs = segundos.ToString();
		secs = (secs.Length == 1) ? ("0" + secs) : secs;

		return minutos + ":" + secs + ":" + milisec; 
	}	

	/// <summary>
	/// The immediate path clears visibility and alpha at once; the animated path only tweens alpha
	/// to 0 over 0.5 s and leaves visible set.
	/// </summary>
	public void Hide(bool isNow)	{
		if( isNow ) {
			this.visible = false;
			this.alpha = 0;
		} else {
			com.branevia.motion.tween.ByteTween.Add<float>(this, "alpha", 0f, 0.5f, 0f, com.branevia.motion.tween.transition.CubicEase.Out);
		}
	}

	public void Show() {
		this.visible = true;
		com.branevia.motion.tween.ByteTween.Add<float>(this, "alpha", 1f, 0.5f, 0f, com.branevia.motion.tween.transition.CubicEase.Out);
		if( currentUser ){
			this._time.color = new com.branevia.math.XColor(253, 253, 104);
			this._points.color = new com.branevia.math.XColor(253, 253, 104);
		} else {
			this._time.color = new com.branevia.math.XColor(109, 213, 254);
			this._points.color = new com.branevia.math.XColor(109, 213, 254);
		}
	}

}


class Posicoes : GUIContainer {

	private GUISprite _back;

	private Posicao pos1;

	private Posicao pos2;

	private Posicao pos3;

	private Posicao pos4;

	/// <summary>
	/// Chooses the data source: true ranks all users, false ranks the final race results.
	/// </summary>
	bool isParcial;
		
	public Posicoes(bool p_isParcial) {
		isParcial = p_isParcial;
		Init();
	}

	override public float width { get { return _back.width; } set { base.width = value; } }
	override public float height { get { return _back.height; } set { base.height = value; } }

    private void Init() {
  
		_back = new GUISprite(RocknrollGUI.LoadTexture("fundo_posicoes"));
		this._back.alpha = 0.5f;
		AddChild(_back);

		// The background starts masked to an 8 px strip; Show tweens maskHeight up to the full
		// height to reveal it.
		this._back.hasMask = true;
		this._back.maskHeight = 8;
		this._back.maskWidth = _back.width;

		if( isParcial ){

			System.Collections.Generic.List<CarUserManager> usersHelper = new System.Collections.Generic.List<CarUserManager>();
			
			// Copies users into a new list so that sorting does not reorder GameManager.users; the
			// indexing below needs at least four users.
			foreach(CarUserManager p_carUser in GameManager.users.ToArray()){
				usersHelper.Add(p_carUser);
			}
			
			// A throwaway CarUserManager serves as the comparer passed to List.Sort.
			CarUserManager comparer = new CarUserManager(0,0);
			usersHelper.Sort(comparer);

			pos1 = new Posicao(1,usersHelper[0].idPlayer,usersHelper[0].timePistas,usersHelper[0].AcumulatedPoints,usersHelper[0].isRealPlayer);
			pos2 = new Posicao(2,usersHelper[1].idPlayer,usersHelper[1].timePistas,usersHelper[1].AcumulatedPoints,usersHelper[1].isRealPlayer);
			pos3 = new Posicao(3,usersHelper[2].idPlayer,usersHelper[2].timePistas,usersHelper[2].AcumulatedPoints,usersHelper[2].isRealPlayer);
			pos4 = new Posicao(4,usersHelper[3].idPlayer,usersHelper[3].timePistas,usersHelper[3].AcumulatedPoints,usersHelper[3].isRealPlayer);
		} else {

			PointsFinalCorrida comparer = new PointsFinalCorrida(0,0,0,0);
			// Sorts the shared finalCorrida list in place, so other readers see the new order; it
			// also needs at least four entries.
			GameManager.finalCorrida.Sort(comparer);
					
			// The highlight flag is looked up in GameManager.users by the result's User id.
			pos1 = new Posicao(1, GameManager.finalCorrida[0].User,GameManager.finalCorrida[0].Time,GameManager.finalCorrida[0].Pts, GameManager.users[GameManager.finalCorrida[0].User].isRealPlayer );
			pos2 = new Posicao(2, GameManager.finalCorrida[1].User,GameManager.finalCorrida[1].Time,GameManager.finalCorrida[1].Pts, GameManager.users[GameManager.finalCorrida[1].User].isRealPlayer );
			pos3 = new Posicao(3, GameManager.finalCorrida[2].User,GameManager.finalCorrida[2].Time,GameManager.finalCorrida[2].Pts, GameManager.users[GameManager.finalCorrida[2].User].isRealPlayer );
			pos4 = new Posicao(4, GameManager.finalCorrida[3].User,GameManager.finalCorrida[3].Time,GameManager.finalCorrida[3].Pts, GameManager.users[GameManager.finalCorrida[3].User].isRealPlayer );
		}
	
		AddChild(pos1);
		AddChild(pos2);
		AddChild(pos3);
		AddChild(pos4);

		Positione();
    }

	private void Positione(){
		// Rows share x 40 and are spaced 40 px apart from y 90.
		this.y = 120;

		this.pos1.x = 40;
		this.pos1.y = 90;

		this.pos2.x = this.pos1.x;
		this.pos2.y = 130;
		
		this.pos3.x = this.pos1.x;
		this.pos3.y = 170;

		this.pos4.x = this.pos1.x;
		this.pos4.y = 210;
	}

	/// <summary>
	/// Hide(true) hides the rows at once but leaves the background mask as it is; the animated path
	/// hides rows bottom-up, pos4 at 0.2 s to pos1 at 0.8 s, and tweens the mask closed.
	/// </summary>
	public void Hide(bool isNow) {
		if( isNow ) {
			this.pos1.Hide(true);
			this.pos2.Hide(true);
			this.pos3.Hide(true); 
			this.pos4.Hide(true);
		} else {
			com.branevia.motion.tween.ByteTween.Add<float>(this._back, "maskHeight", 0f, 0.5f, 1.4f, com.branevia.motion.tween.transition.CubicEase.Out);
			com.branevia.system.Timer.TimedFunction(0.8f, () => {	this.pos1.Hide(false);	});
			com.branevia.system.Timer.TimedFunction(0.6f, () => {	this.pos2.Hide(false);	});
			com.branevia.system.Timer.TimedFunction(0.4f, () => {	this.pos3.Hide(false);	});
			com.branevia.system.Timer.TimedFunction(0.2f, () => {	this.pos4.Hide(false);	});	
		}
		// FINISH is dispatched after 1.5 s on both paths.
		com.branevia.system.Timer.TimedFunction(1.5f, () => {	this.Dispatch((int)RocknrollGUIEvent.FINISH);	});
	}

	public void Show(){
		// Opens the mask over 0.2 s, then shows the rows top-down every 0.2 s; FINISH fires at 0.8
		// s together with pos4, whose fade is still running.
		com.branevia.motion.tween.ByteTween.Add<float>(this._back, "maskHeight", this._back.height, 0.2f, 0f, com.branevia.motion.tween.transition.CubicEase.In);
		com.branevia.system.Timer.TimedFunction(0.2f, () => {	pos1.Show();	});
		com.branevia.system.Timer.TimedFunction(0.4f, () => {	pos2.Show();	});
		com.branevia.system.Timer.TimedFunction(0.6f, () => {	pos3.Show();	});
		com.branevia.system.Timer.TimedFunction(0.8f, () => {	pos4.Show();	});	
		com.branevia.system.Timer.TimedFunction(0.8f, () => {	this.Dispatch((int)RocknrollGUIEvent.FINISH);	});
	}

}
