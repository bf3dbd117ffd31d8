/*
 * Displays a panel for the selected track: a background sprite with a ground image and a distance
 * image laid over it at fixed offsets. Each Update reads GameManager.Track and, for values 1 to
 * 12, reassigns both textures. Show and Hide slide the whole panel horizontally.
 */
using UnityEngine;

using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

class TrackInfo : GUIContainer
{
	GUISprite _back;
	
	GUISprite _kmPista;
	GUISprite _solo;
	
	public TrackInfo() : base()
	{
		_back = new GUISprite(RocknrollGUI.LoadTexture("box_pista_caract"));
		y = 133;
		AddChild(_back);
		
		_kmPista = new GUISprite(RocknrollGUI.LoadTexture("km_pista1"));
		AddChild(_kmPista);
		_kmPista.x = 9;
		_kmPista.y = 205;
		
		_solo = new GUISprite(RocknrollGUI.LoadTexture("solo_concreto"));
		AddChild(_solo);
		_solo.x = 20;
		_solo.y = 80;
	}
	
	/// <summary>
	/// Size is taken from the background sprite rather than the base value.
	/// </summary>
	public override float width
	{
		get { return _back.width;  }
		set { base.width  = value; }
	}
	
	public override float height
	{
		get { return _back.height;	  }
    	set { base.height = value; }
	}
	
	protected override void Update ()
	{
		base.Update ();
		
		// Ground textures repeat every four tracks (1, 5 and 9 share one, 2, 6 and 10 the next,
		// and so on), while the distance image is numbered by track. Any value outside 1 to 12
		// keeps the current textures, at first the ones set in the constructor.
		switch(GameManager.Track)
		{
		case 1:
			_solo.texture = RocknrollGUI.LoadTexture("solo_rock");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista1");
			break;
		case 2:
			_solo.texture = RocknrollGUI.LoadTexture("solo_green");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista2");
			break;
		case 3:
			_solo.texture = RocknrollGUI.LoadTexture("solo_city");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista3");
			break;
		case 4:
			_solo.texture = RocknrollGUI.LoadTexture("solo_sand");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista4");
			break;
		case 5:
			_solo.texture = RocknrollGUI.LoadTexture("solo_rock");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista5");
			break;
		case 6:
			_solo.texture = RocknrollGUI.LoadTexture("solo_green");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista6");
			break;
		case 7:
			_solo.texture = RocknrollGUI.LoadTexture("solo_city");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista7");
			break;
		case 8:
			_solo.texture = RocknrollGUI.LoadTexture("solo_sand");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista8");
			break;
		case 9:
			_solo.texture = RocknrollGUI.LoadTexture("solo_rock");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista9");
			break;
		case 10:
			_solo.texture = RocknrollGUI.LoadTexture("solo_green");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista10");
			break;
		case 11:
			_solo.texture = RocknrollGUI.LoadTexture("solo_city");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista11");
			break;
		case 12:
			_solo.texture = RocknrollGUI.LoadTexture("solo_sand");
			_kmPista.texture = RocknrollGUI.LoadTexture("km_pista12");
			break;
		}
	}
	public void Hide(bool isNow)
	{
		if(isNow)
		{
			// Snaps the panel to x 1200, while the animated branch stops it at 1100.
			x = 1200;
		}
		else
		{
			ByteTween.Add<float>( this, "x", 1100, 0.5f, 0, CubicEase.Out);
		}
		
	}
	
	public void Show()
	{
		// Brings the panel's right edge to x 850: with a 300-wide background it stops at x 550.
		ByteTween.Add<float>( this, "x", 850-_back.width, 0.7f, 0, CubicEase.Out);
	}
	
}
