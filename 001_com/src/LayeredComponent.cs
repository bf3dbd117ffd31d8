/*
 * Container that stacks display objects as layers and keeps each one sized to match it. Subclasses
 * call Initialize with their layers. From then on, the width and height setters push every size
 * change to all layers, floored at the overridable minimums.
 */
using UnityEngine;
using com.branevia.gui;

public class LayeredComponent : GUIContainer
{
	protected GUIDisplayObject[] _layer = null;

	//----------------------------------------------------------
	// GET / SET
	//----------------------------------------------------------

	public override float height 
	{ 
		get 
		{ 
			return base.height;
		} 
			
		set 
		{ 
			// Needs Initialize to have run, because _layer is null until then. The clamp comes
			// first, so e.g. a value of -5 with minimum 0 gives 0 for the container and every
			// layer.
			base.height = Mathf.Max(_minHeight, value);

			int _n = _layer.Length;
			for (int i = 0; i < _n; ++i)
				_layer[i].height = base.height;
		} 
	}

	public override float width 
	{ 
		get 
		{ 
			return base.width;
		} 
			
		set 
		{ 
			base.width = Mathf.Max(_minWidth, value);

			int _n = _layer.Length;
			for (int i = 0; i < _n; ++i)
				_layer[i].width = base.width;
		} 
	}
	
	public override Vector2 relativePivot
	{
		get
		{
			return base.relativePivot;
		}
		
		set
		{
			base.relativePivot = value;
		}
	}

	protected virtual float _minWidth { get { return 0; } }
	protected virtual float _minHeight { get { return 0; } }

	//----------------------------------------------------------
	// LIFECYCLE
	//----------------------------------------------------------

	public LayeredComponent() : base("LayeredComponent")
	{
	}

	//----------------------------------------------------------
	// INTERNAL
	//----------------------------------------------------------
	
	protected void Initialize(float p_width, float p_height, params GUIDisplayObject[] p_layers)
	{
		// adding layers

		int _n = p_layers.Length;
		_layer = new GUIDisplayObject[_n];

		for (int i = 0; i < _n; ++i)
		{
			// Each layer is stored at the index it was passed at, so subclasses can address layers
			// by position.
			GUIDisplayObject _do = AddChild(_layer[i] = p_layers[i]);

			if (_do is GUIInteractiveObject)
				((GUIInteractiveObject)_do).mouseEnabled = true;
		}

		mouseEnabled = true;

		// guide slices for each layer
		SetSlices();

		// components dimensions
		width = p_width;
		// Sizes are set last, after SetSlices, so the layers are resized with their slice guides
		// already in place.
		height = p_height;
	}

	protected virtual void SetSlices()
	{
	}

}
