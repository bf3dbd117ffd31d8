/*
 * Builds a panel at (300, 135) that holds a sprite and a 460×460 bitmap centred over it, and
 * publishes the pointer state over that sprite through static fields. A mouse-down on the sprite
 * sets isPress and a mouse-up anywhere on the stage clears it. Update copies the sprite's local
 * mouse coordinates into mouseX and mouseY each frame. Show and Hide fade the panel's alpha and
 * keep isVisible in step.
 */
using UnityEngine;

using com.branevia.events;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

class Asset3D : GUIContainer
{
	GUIBitmap _asset3D;
	GUISprite	_circuloDourado;
	
	ButtonSimple btnUp, btnDown, btnLeft, btnRight;
	
	public Camera _camTarget;
	
	/// <summary>
	/// Static, so one value is shared by every instance; because the UP listener is on the stage, a
	/// release away from the sprite still clears it.
	/// </summary>
	public static bool isPress;
	public static bool isVisible;
	
	public static float mouseX;
	public static float mouseY;
	public static bool isPista = false;
	
	public Asset3D(Camera camTarget)
	{
		 x = 300;
		y = 135;
		_circuloDourado = new GUISprite(RocknrollGUI.LoadTexture("circ_selector_transparent"));
		AddChild(_circuloDourado);
		
		_camTarget = camTarget;
		
		_asset3D = new GUIBitmap();
		_asset3D.height = 460;
		_asset3D.width = 460;
		
		AddChild(_asset3D);
		
		btnUp = new ButtonSimple(RocknrollGUI.LoadTexture("up"), RocknrollGUI.LoadTexture("up"), RocknrollGUI.LoadTexture("up"));
		btnDown = new ButtonSimple(RocknrollGUI.LoadTexture("down"), RocknrollGUI.LoadTexture("down"), RocknrollGUI.LoadTexture("down"));
		btnLeft = new ButtonSimple(RocknrollGUI.LoadTexture("left"), RocknrollGUI.LoadTexture("left"), RocknrollGUI.LoadTexture("left"));
		btnRight = new ButtonSimple(RocknrollGUI.LoadTexture("right"), RocknrollGUI.LoadTexture("right"), RocknrollGUI.LoadTexture("right"));
		
		// The arrow offsets are computed from the sprite's width and height, so they follow
		// whatever size its texture has when this runs.
		btnUp.x = (_circuloDourado.width - btnUp.width)/2;
		
		btnDown.x = (_circuloDourado.width - btnDown.height)/2;
		btnDown.y = _circuloDourado.height - 40;
		
		btnLeft.y =  (_circuloDourado.height - btnLeft.height)/2;
		
		btnRight.x = _circuloDourado.height - btnRight.height - 10;
		btnRight.y =  (_circuloDourado.height - btnRight.height)/2;
		
		
		_asset3D.x = (_circuloDourado.width - _asset3D.width) / 2;
		_asset3D.y = (_circuloDourado.height - _asset3D.height) / 2;
		
		_circuloDourado.AddListener(GUIMouseEventType.DOWN, (GUIBaseEvent be) => {
			isPress = true;
			});

		GUIStage.stage.AddListener(GUIMouseEventType.UP, (GUIBaseEvent be) => {
			isPress = false;
			});
	}
	
	protected override void Update ()
	{
		base.Update ();
		
		mouseX = _circuloDourado.mouseX;
		mouseY = _circuloDourado.mouseY;
	}
	
	public void Hide(bool isNow)
	{
		if(isNow)
		{
			visible = false;
			isVisible = false;
		}
		else
		{
			(ByteTween.Add<float>( this, "alpha", 0, 0.5f, 0, CubicEase.In)).AddListener(TweenEventType.COMPLETE, (TweenEvent te) => {
																									visible = false;
																									});
			// isVisible drops at once, while visible only goes false when the 0.5 s alpha tween
			// completes.
			isVisible = false;
		}
		
	}
	
	public void Show()
	{
		isVisible = true;
		visible = true;
	
		ByteTween.Add<float>( this, "alpha", 1, 0.5f, 0, CubicEase.In);
	}
}
