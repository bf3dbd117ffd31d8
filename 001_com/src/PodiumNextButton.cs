/*
 * Builds a skip button pinned 200 pixels from the right and 70 from the bottom. It swaps textures
 * while pressed and re-pins itself on every stage resize.
 */
using com.branevia.events;
using com.branevia.gui;
using UnityEngine;

public class PodiumNextButton : GUIContainer
{
	/// <summary>
	/// Static, so the press handlers act on the sprite of the most recently constructed button.
	/// </summary>
	public static GUISprite next;
	public PodiumNextButton()
	{
		next = new GUISprite(RocknrollGUI.LoadTexture("pular"));
		AddChild(next);
		next.AddListener(GUIMouseEventType.MOUSE_DOWN, delegate(GUIBaseEvent ev) {
			next.texture = RocknrollGUI.LoadTexture("pular2");
		});
		next.AddListener(GUIMouseEventType.MOUSE_UP, delegate(GUIBaseEvent ev) {
			next.texture = RocknrollGUI.LoadTexture("pular");
		});
		x=Screen.width-200;
		y=Screen.height-70;
		GUIStage.stage.AddListener(GUIStageEventType.STAGE_RESIZE, delegate(GUIBaseEvent ev) {
			this.x=Screen.width-200;
			this.y=Screen.height-70;			
		});
	}
}
