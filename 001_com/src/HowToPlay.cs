/*
 * Shows a two-tab help panel over a background sprite, with two tab buttons above two content
 * sprites stacked at the same spot. Change cross-fades the sprites and flips the buttons' IsActive
 * flags so only one tab is active. Hide and Show fade the whole container, and the panel reports
 * the background's size.
 */
using com.branevia.events;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

class HowToPlay : GUIContainer {
	
	private GUISprite _back;
	private ButtonComplete _btnComoJogar;
	private ButtonComplete _btnPowerUps;
	private GUISprite _como_jogar;
	private GUISprite _power_ups;
	
	public HowToPlay () {
		
		_back = new GUISprite(RocknrollGUI.LoadTexture("back_ranking"));
		AddChild(_back);
		
		_btnPowerUps = new ButtonComplete(RocknrollGUI.LoadTexture("sub_btn_power_ups"), RocknrollGUI.LoadTexture("sub_btn_power_ups_over"), RocknrollGUI.LoadTexture("sub_btn_power_ups_over"));
		_btnPowerUps.AddListener(GUIMouseEventType.CLICK, Change);
		AddChild(_btnPowerUps);
		
		_btnComoJogar = new ButtonComplete(RocknrollGUI.LoadTexture("sub_btn_como_jogar"), RocknrollGUI.LoadTexture("sub_btn_como_jogar_over"), RocknrollGUI.LoadTexture("sub_btn_como_jogar_over"));
		_btnComoJogar.AddListener(GUIMouseEventType.CLICK, Change);
		AddChild(_btnComoJogar);
		
		_como_jogar = new GUISprite(RocknrollGUI.LoadTexture("como_jogar_tela"));
		_como_jogar.mouseEnabled = false;
		AddChild(_como_jogar);
		
		_power_ups = new GUISprite(RocknrollGUI.LoadTexture("power_ups_tela"));
		_power_ups.mouseEnabled = false;
		AddChild(_power_ups);
		// Only the first tab's sprite starts opaque, matching the active flag set on its button
		// below.
		_power_ups.alpha = 0;
		
		
		_btnComoJogar.IsActive = true;
		
		Positione();
	}
	
	/// <summary>
	/// Size reads come from the background sprite; writes go to the base and do not change what is
	/// read back.
	/// </summary>
	public override float width {
		get {
			return _back.width;
		}
		set {
			base.width = value;
		}
	}
	public override float height {
		get {
			return _back.height;
		}
		set {
			base.height = value;
		}
	}
	
	/// <summary>
	/// Both buttons share this handler, so currentTarget picks the tab; clicking the tab already
	/// shown replays fades toward the alpha each sprite already has.
	/// </summary>
	private void Change(GUIBaseEvent be) {
		if(be.currentTarget == _btnComoJogar) {
			ByteTween.Add(_power_ups, "alpha", 0f, 0.7f, 0, CubicEase.Out);
			ByteTween.Add(_como_jogar, "alpha", 1f, 0.7f, 0, CubicEase.In);
			_btnComoJogar.IsActive = true;
			_btnPowerUps.IsActive = false;
		}
		else if(be.currentTarget == _btnPowerUps) {
			ByteTween.Add(_power_ups, "alpha", 1f, 0.7f, 0, CubicEase.In);
			ByteTween.Add(_como_jogar, "alpha", 0f, 0.7f, 0, CubicEase.Out);
			_btnComoJogar.IsActive = false;
			_btnPowerUps.IsActive = true;
		}
	}
	
	private void Positione() {
		 _btnComoJogar.x = -40;
		 _btnComoJogar.y = 35;
		 
		 _btnPowerUps.x = 65;
		 _btnPowerUps.y = 35;
		 
		 
		 _como_jogar.y = 100;
		 _power_ups.y = 100;
		 
	}

	public void Hide(bool isNow) {
		
		if (isNow) {
			this.visible = false;
			this.alpha = 0;
		}
		else {
			// Visibility drops only when the 0.5 s fade completes, so the panel stays visible
			// while it fades.
			ByteTween.Add(this, "alpha", 0f, 0.5f, 0, CubicEase.Out).AddListener(TweenEventType.COMPLETE, te => {
				this.visible = false;
			});
		}
	}
	
	public void Show() {
		
		// Visible is set first so the 1 s tween from the current alpha, 0 after Hide, can be seen.
		visible = true;
		ByteTween.Add(this, "alpha", 1f, 1.0f, 0, CubicEase.Out);
	}

}
