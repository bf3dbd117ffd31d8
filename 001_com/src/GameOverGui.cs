/*
 * Builds a full-screen black overlay that starts transparent and is faded by tweening its alpha. A
 * stage resize listener keeps the overlay the size of the stage.
 */
using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween.transition;
using com.branevia.motion.tween;
using UnityEngine;

internal class GameOverGui : GUIContainer {
	
	private GUISprite _overlay;
	private GUISprite _textLoading;
		
	public GameOverGui() {
		_overlay = new GUISprite(RocknrollGUI.LoadTexture("blackBackground"));
		_overlay.width = GUIStage.stage.width;
		_overlay.height = GUIStage.stage.height;
		_overlay.alpha = 0;
		AddChild(_overlay);
		
		GUIStage.stage.AddListener(GUIStageEventType.RESIZE, delegate(GUIBaseEvent be) {
			_overlay.width = GUIStage.stage.width;
			_overlay.height = GUIStage.stage.height;
		});
	}
	
	public void Show() {
		ByteTween.Add(_overlay, "alpha", 1f, 1f, 0, CubicEase.Out);
	}
	
	public void Hide() {
		// Tweens alpha to 0.5, so after Hide the overlay stays half visible.
		ByteTween.Add(_overlay, "alpha", .5f, 1f, 0, CubicEase.Out);
	}
}
