/*
 * Sliced button background with three sprite layers for the enabled, over and pressed looks. All
 * three share one slice guide and are sized to the enabled texture.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

public class ButtonSimpleBackground : LayeredComponent{
	/// <summary>
	/// Layer indexes 0 to 2 follow the order in which the sprites are passed to Initialize.
	/// </summary>
	public GUISprite _enabled { get { return (GUISprite)_layer[0]; } }
	public GUISprite _over { get { return (GUISprite)_layer[1]; } }
	public GUISprite _press { get { return (GUISprite)_layer[2]; } }	

	//----------------------------------------------------------
	// LIFECYCLE
	//----------------------------------------------------------

	public ButtonSimpleBackground(Texture2D p_texture_enabled, Texture2D p_texture_over, Texture2D p_texture_down, RectGuide p_rect_guide)			
	{
		// Starts at 0×0; the width and height set below then resize every layer through
		// LayeredComponent's setters.
		Initialize(0, 0, new GUIDisplayObject[] { new GUISprite(), new GUISprite(), new GUISprite() });

		// initial values
		_layer[0].texture = p_texture_enabled;
		_layer[1].texture = p_texture_over;
		_layer[2].texture = p_texture_down;

		_layer[0].sliceGuide = p_rect_guide;
		_layer[1].sliceGuide = p_rect_guide;
		_layer[2].sliceGuide = p_rect_guide;

		width = _layer[0].texture.width;
		height = _layer[0].texture.height;
	}
}
