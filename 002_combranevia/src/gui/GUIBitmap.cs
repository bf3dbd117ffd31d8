using System;
using UnityEngine;

namespace com.branevia.gui
{
	/// <summary>
	/// A bitmap describe a texture in interface.
	/// </summary>
	public class GUIBitmap : GUIInteractiveObject
	{
		/// <summary>
		/// Draws a texture region through a material; u/v and scaleU/scaleV select the region in
		/// 0..1 texture space.
		/// </summary>
		private Texture _texture;
		private BitmapScaleMode _scaleMode;
		private String _blendString;
		private Material _material;
		private static Material _defaultMaterial;
		private float _u;
		private float _v;
		private float _scaleU;
		private float _scaleV;

		protected static new string defaultName {
			get {
				return "$GUIBitmap" + GUIDisplayObject.instanceCount;
			}
		}
			
		
		/// <summary>
		/// Hold texture.
		/// </summary>
		public Texture texture {
			set {
				_texture = value;
				// Setting the texture resizes the object to it; a null texture gives a 1x1 size.
				width = (value == null) ? 1 : value.width;
				height = (value == null) ? 1 : value.height;
			}
			
			get {
				return _texture;
			}
		}
		
		/// <summary>
		/// Scale bitmap by mode. 
		/// <see cref="BitmapScaleMode"/>
		/// </summary>
		public virtual BitmapScaleMode scaleMode {
			get { return _scaleMode; }
			set { _scaleMode = value; }
		}
		
		/// <summary>
		/// Shader material of this bitmap.
		/// </summary>
		public virtual Material material {
			get { return _material; }
			set {
				// Null selects a shared material built once from the blend string; every bitmap
				// that asks for the default uses that same instance.
				if (value == null) {
					if (_defaultMaterial == null) {
						// _blendString is read only on the first build, so a later blend string
						// does not change the shared material.
						string shader = "Shader \"GUIShader\" { Properties { _Color (\"Main Color\", Color) = (1,1,1,1) } SubShader { " +
							"Tags { \"Queue\" = \"Transparent\" } " +
								"   Pass { " +
								"        Blend " + _blendString + 
								"        ColorMask RGBA " + 
								"        SetTexture [_MainTex] { constantColor[_Color] combine texture*constant " +
								" } " +
								"     } } } ";
						_defaultMaterial = new Material(shader);
					}
					
					_material = _defaultMaterial;
					return;
				}
				
				_material = value;
			}
		}
		
		
		/// <summary>
		/// Texture origin ( top - left ). Value between 0.0f and 1.0f.
		/// </summary>
		public virtual float u { set { _u = value; } get { return _u; } }
		
		/// <summary>
		/// Texture origin ( top - left ). Value between 0.0f and 1.0f.
		/// </summary>
		public virtual float v { set { _v = value; } get { return _v; } }
		
		/// <summary>
		/// Texture origin ( top - left ). Value between 0.0f and 1.0f.
		/// </summary>
		public virtual Vector2 uv {
			get {
				return new Vector2(u, v);
			}
			
			set {
				u = value.x;
				v = value.y;
			}
		}
		
		/// <summary>
		/// Texture relative width. Value between 0.0f and 1.0f.
		/// </summary>
		public virtual float scaleU { set { _scaleU = value; } get { return _scaleU; } }
		
		/// <summary>
		/// Texture relative height. Value between 0.0f and 1.0f.
		/// </summary>
		public virtual float scaleV { set { _scaleV = value; } get { return _scaleV; } }
		
		/// <summary>
		/// Texture relative width and height. Value between 0.0f and 1.0f.
		/// </summary>
		public virtual Vector2 scaleUV { get { return new Vector2(scaleU, scaleV); } set { scaleU = value.x; scaleV = value.y; } }
		
		
		// \see GUIObject.Transform.
		protected override void Transform() {
			base.Transform ();
		}
		
		protected override Color currentColor {
			set {
				// Writes into the material, which can be the shared default, so the color then
				// applies to every bitmap using it.
				_material.color = value;
			}
		}
		
		
		protected override void Update ()
		{
			// Dont draw.
			if (texture == null) {
				return ;
			}
			
			base.Update();
		}
		
		protected override void Draw ()
		{
			// If dont draw, return, null texture.
			if (texture == null) {
				return ;
			}
			
			
			if (Event.current.type == EventType.Repaint)
			{
				float fitScaleU = 1, fitScaleV = 1;
				// rw and rt are the aspect ratios of the object and of the texture, used to keep
				// proportions in the fit modes.
				float rw = width / height;
				float rt = (float)texture.width / (float)texture.height;
				
				switch (_scaleMode) {
				// Pattern repeats the texture at its pixel size, e.g. width 200 on a 50 px texture
				// gives fitScaleU 4, which relies on Repeat wrapping.
				case BitmapScaleMode.Pattern:
					fitScaleU = width / (float)texture.width;
					fitScaleV = height / (float)texture.height;
					break;
				case BitmapScaleMode.FitWidth:
					fitScaleU = 1;
					// FitWidth keeps full width and scales height by aspect, e.g. rt 2 and rw 1
					// give fitScaleV 2.
					fitScaleV = rt / rw;
					break;
				case BitmapScaleMode.FitHeight:
					fitScaleU = rw / rt;
					fitScaleV = 1; 
					break;
				}
				
				// Only repaint to scene.
				if (Event.current.type == EventType.Repaint)
					Graphics.DrawTexture(rect, texture, new Rect(_u, _v, _scaleU * fitScaleU, _scaleV * fitScaleV), sliceLeft, sliceRight, sliceTop, sliceBottom, material);
			}
			
			base.Draw();
		}


		public GUIBitmap()
			: this(defaultName, null)
		{
		}
		
		
		public GUIBitmap(Texture p_texture)
			: this(defaultName, p_texture)
		{
		}
		
		
		public GUIBitmap(string p_name)
			: this(p_name, null)
		{
		}
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GUIBitmap"/> class.
		/// </summary>
		/// <param name="p_name">
		/// Object name. It must be unique.
		/// </param>
		/// <param name="p_texture">
		/// Texture to display on interface.
		/// </param>
		public GUIBitmap(string p_name, Texture p_texture)
			: base(p_name)
		{
			// Defaults show the whole texture once: origin 0,0 and scale 1.
			_u = 0;
			_v = 0;
			_scaleU = 1;
			_scaleV = 1;
			
			// Must be set before material = null, because the default material reads it when it is
			// first built.
			_blendString = "SrcAlpha OneMinusSrcAlpha";
			wrapMode = TextureWrapMode.Repeat;
			// Null here installs the shared default material.
			material = null;
			
			texture = p_texture;
		}
	}
}
