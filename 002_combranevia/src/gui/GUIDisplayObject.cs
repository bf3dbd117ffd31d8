/*
 * Each GUI element holds its own position, size, pivot, scale, rotation, tint and mask, and draws
 * itself in Unity's immediate-mode OnGUI pass. OnGUI first saves the static display state that
 * every instance shares. It then folds this object's alpha, color, rotation and mask into that
 * state and builds the object's matrix in Transform. Next it sends Start once, Update while stage
 * time advances, and Draw, and finally restores the saved state, so anything drawn during Draw
 * sees the accumulated state. The matrix built during the pass becomes the screen transform used
 * for mouse conversion and hit tests. Events go out keyed by GUIEventType and bubble to parents
 * until they reach the root, the stage or a stopped event.
 */
namespace com.branevia.gui
{
	using com.branevia.events;
	using com.branevia.math;
	using UnityEngine;

	public class GUIDisplayObject : EventDispatcher<int, GUIEventHandler>
	{
		/// <summary>
		/// Snapshot of what nested drawing inherits: the accumulated draw and input matrices, the
		/// current viewport, and the combined alpha, color, rotation and mask flag.
		/// </summary>
		protected struct GUIState
		{
			/// <summary>
			/// Accumulated matrix handed to GL.modelview; when a mask is active it is relative to
			/// the mask's viewport.
			/// </summary>
			public Matrix4x4 matrix;
			/// <summary>
			/// Accumulated matrix built only against the full stage rect, so mouse coordinates stay
			/// in stage space even inside a masked viewport.
			/// </summary>
			public Matrix4x4 inputMatrix;
			public Rect viewPort;
			public TextureWrapMode wrapMode;
			public float alpha;
			public float rotation;
			public XColor color;
			public bool mouseEnabled;
			public bool isMasked;

			/// <summary>
			/// Neutral starting state: identity matrices, the whole stage as viewport, opaque
			/// white, no rotation and no mask.
			/// </summary>
			public static GUIState none
			{
				get
				{
					return new GUIState
					{
						matrix = Matrix4x4.identity,
						inputMatrix = Matrix4x4.identity,
						viewPort = GUIStage.stage.rect,
						alpha = 1f,
						rotation = 0f,
						color = XColor.white,
						mouseEnabled = true,
						isMasked = false,
						wrapMode = TextureWrapMode.Clamp
					};
				}
			}
		}

		/// <summary>
		/// The constructor increments this, and defaultName reads it to number unnamed objects.
		/// </summary>
		public static int instanceCount = 0;
		private string _name;
		protected bool _hasStarted;
		protected GUIContainer _parent;
		/// <summary>
		/// Per-instance copy of displayState taken in PushState and written back in PopState, so
		/// each object undoes exactly its own changes.
		/// </summary>
		protected GUIState currentDisplayState;
		/// <summary>
		/// Static and shared by every instance, so it is only meaningful during an OnGUI pass,
		/// where each object changes it and restores it.
		/// </summary>
		protected static GUIState displayState;
		private float _x;
		private float _y;
		/// <summary>
		/// Relative position captured when fixedX or fixedY is switched on, and reapplied by every
		/// Transform call.
		/// </summary>
		private float _fixedRelativeX;
		private float _fixedRelativeY;
		/// <summary>
		/// Pivot stored as a fraction of width and height; the public pivot properties convert it
		/// to pixels.
		/// </summary>
		private float _pivotX;
		private float _pivotY;
		private float _scaleX;
		private float _scaleY;
		private float _width;
		private float _height;
		private float _fixedRelativeWidth;
		private float _fixedRelativeHeight;
		private float _dragSmooth;
		private float _dragAnchorX;
		private float _dragAnchorY;
		private bool _isDrag;
		private bool _fixedX;
		private bool _fixedY;
		private bool _fixedWidth;
		private bool _fixedHeight;
		private RectGuide _sliceGuide;
		private float _alpha;
		private XColor _color;
		private bool _hasMask;
		private Rect _mask;
		private float _rotation;
		private GUIStyle _style;
		private bool _visible;
		/// <summary>
		/// Accumulated input matrix from the last Transform call, read through screenTransform.
		/// </summary>
		private Matrix4x4 _screenTransform;
		/// <summary>
		/// Intermediate terms of the last GetTransform call, kept as fields rather than locals.
		/// </summary>
		private float _offsetX;
		private float _offsetY;
		private float _viewScaleX;
		private float _viewScaleY;
		private float _pixelX;
		private float _pixelY;
		private float _objectScaleX;
		private float _objectScaleY;
		private float _rot00;
		private float _rot01;
		private float _rot10;
		private float _rot11;
		private float _negPivotX;
		private float _negPivotY;
		private Matrix4x4 _transform;
		private Texture2D _texture;
		private TextureWrapMode _wrapMode;

		/// <summary>
		/// Reads instanceCount before the constructor increments it, so the first unnamed object is
		/// numbered 0.
		/// </summary>
		protected static string defaultName
		{
			get
			{
				return "$GUIDisplayObject" + instanceCount.ToString();
			}
		}

		public virtual string name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public GUIContainer parent
		{
			get
			{
				return _parent;
			}
		}

		/// <summary>
		/// Makes the given object record this object as its parent; the cast means this object must
		/// be a GUIContainer.
		/// </summary>
		protected GUIDisplayObject parentSet
		{
			set
			{
				value._parent = (GUIContainer)this;
			}
		}

		public GUIStage stage
		{
			get
			{
				return GUIStage.stage;
			}
		}

		public virtual float x
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}

		public virtual float y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		public virtual Vector2 position
		{
			get
			{
				return new Vector2(x, y);
			}
			set
			{
				x = value.x;
				y = value.y;
			}
		}

		public virtual float relativeX
		{
			get
			{
				// Parent space is measured from the parent's pivot, so the parent's pivot is added
				// before dividing. For example, with parent width 200, parent pivotX 50 and x 50,
				// the result is 0.5. Without a parent, the stage width is used and the pivot is 0.
				return (x + parentPivotX) / parentWidth;
			}
			set
			{
				// Inverse of the getter: value 0.5 with parent width 200 and pivot 50 gives x =
				// 50.
				x = parentWidth * value - parentPivotX;
			}
		}

		public virtual float relativeY
		{
			get
			{
				return (y + parentPivotY) / parentHeight;
			}
			set
			{
				y = parentHeight * value - parentPivotY;
			}
		}

		public virtual Vector2 relativePosition
		{
			get
			{
				return new Vector2(relativeX, relativeY);
			}
			set
			{
				relativeX = value.x;
				relativeY = value.y;
			}
		}

		public float screenX
		{
			get
			{
				return screenPosition.x;
			}
		}

		public float screenY
		{
			get
			{
				return screenPosition.y;
			}
		}

		public Vector2 screenPosition
		{
			get
			{
				// The translation column is where local point (0,0) lands on screen.
				Matrix4x4 m = screenTransform;
				return new Vector2(m.m03, m.m13);
			}
		}

		public virtual float pivotX
		{
			get
			{
				// Because the pivot is stored as a fraction, it scales with width. Setting pivotX
				// 25 at width 100 stores 0.25, so after the width becomes 200, pivotX reads 50.
				return _pivotX * _width;
			}
			set
			{
				// A zero width stores 0, which avoids a division by zero.
				_pivotX = Mathf.Abs(_width) <= 0 ? 0 : value / _width;
			}
		}

		public virtual float pivotY
		{
			get
			{
				return _pivotY * _height;
			}
			set
			{
				_pivotY = Mathf.Abs(_height) <= 0 ? 0 : value / _height;
			}
		}

		public virtual Vector2 pivot
		{
			get
			{
				return new Vector2(pivotX, pivotY);
			}
			set
			{
				pivotX = value.x;
				pivotY = value.y;
			}
		}

		public virtual float relativePivotX
		{
			get
			{
				return pivotX / width;
			}
			set
			{
				pivotX = value * width;
			}
		}

		public virtual float relativePivotY
		{
			get
			{
				return pivotY / height;
			}
			set
			{
				pivotY = value * height;
			}
		}

		public virtual Vector2 relativePivot
		{
			get
			{
				return new Vector2(relativePivotX, relativePivotY);
			}
			set
			{
				relativePivotX = value.x;
				relativePivotY = value.y;
			}
		}

		private float parentPivotX
		{
			get
			{
				if (parent != null)
				{
					return parent.pivotX;
				}
				return 0;
			}
		}

		private float parentPivotY
		{
			get
			{
				if (parent != null)
				{
					return parent.pivotY;
				}
				return 0;
			}
		}

		public virtual float scaleX
		{
			get
			{
				return _scaleX;
			}
			set
			{
				_scaleX = value;
			}
		}

		public virtual float scaleY
		{
			get
			{
				return _scaleY;
			}
			set
			{
				_scaleY = value;
			}
		}

		public virtual Vector2 scale
		{
			get
			{
				return new Vector2(scaleX, scaleY);
			}
			set
			{
				scaleX = value.x;
				scaleY = value.y;
			}
		}

		public virtual float width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		public virtual float height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		public virtual Vector2 size
		{
			get
			{
				return new Vector2(width, height);
			}
			set
			{
				width = value.x;
				height = value.y;
			}
		}

		public virtual Rect rect
		{
			get
			{
				return new Rect(0, 0, width, height);
			}
			set
			{
				width = value.width;
				height = value.height;
			}
		}

		public virtual float relativeWidth
		{
			get
			{
				return width / parentWidth;
			}
			set
			{
				width = parentWidth * value;
			}
		}

		public virtual float relativeHeight
		{
			get
			{
				return height / parentHeight;
			}
			set
			{
				height = parentHeight * value;
			}
		}

		private float parentWidth
		{
			get
			{
				if (parent != null)
				{
					return parent.width;
				}
				return stage.width;
			}
		}

		private float parentHeight
		{
			get
			{
				if (parent != null)
				{
					return parent.height;
				}
				return stage.height;
			}
		}

		public float relativeMouseX
		{
			get
			{
				// A zero or negative width returns 0 rather than dividing by it.
				if (_width <= 0)
				{
					return 0;
				}
				return mouseX / width;
			}
		}

		public float relativeMouseY
		{
			get
			{
				if (_height <= 0)
				{
					return 0;
				}
				return mouseY / height;
			}
		}

		public Vector2 relativeMousePosition
		{
			get
			{
				return new Vector2(relativeMouseX, relativeMouseY);
			}
		}

		public float mouseY
		{
			get
			{
				// The stage mouse position is mapped through the inverse screen transform, which
				// is the accumulated matrix from the last draw.
				return ScreenToLocal(stage.mousePosition).y;
			}
		}

		public float mouseX
		{
			get
			{
				return ScreenToLocal(stage.mousePosition).x;
			}
		}

		public Vector2 mousePosition
		{
			get
			{
				return ScreenToLocal(stage.mousePosition);
			}
		}

		public Vector2 mouseDelta
		{
			get
			{
				// Unity input axes, scaled by the project's input settings; the raw variant below
				// skips smoothing.
				return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
			}
		}

		public Vector2 mouseDeltaRaw
		{
			get
			{
				return new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
			}
		}

		protected float parentMouseX
		{
			get
			{
				if (parent != null)
				{
					return parent.mouseX;
				}
				return stage.mouseX;
			}
		}

		protected float parentMouseY
		{
			get
			{
				if (parent != null)
				{
					return parent.mouseY;
				}
				return stage.mouseY;
			}
		}

		public virtual float dragSmooth
		{
			get
			{
				return _dragSmooth;
			}
			set
			{
				_dragSmooth = value;
			}
		}

		public virtual float dragAnchorX
		{
			get
			{
				return _dragAnchorX;
			}
			set
			{
				_dragAnchorX = value;
			}
		}

		public virtual float dragAnchorY
		{
			get
			{
				return _dragAnchorY;
			}
			set
			{
				_dragAnchorY = value;
			}
		}

		public virtual bool isDrag
		{
			get
			{
				return _isDrag;
			}
			set
			{
				if (_isDrag = value)
				{
					// Stores the offset between the parent-space mouse and the position at the
					// moment dragging starts, so the grab point stays under the cursor. Turning
					// dragging off keeps the old anchor.
					_dragAnchorX = parentMouseX - x;
					_dragAnchorY = parentMouseY - y;
				}
			}
		}

		public virtual bool fixedX
		{
			get
			{
				return _fixedX;
			}
			set
			{
				if (_fixedX = value)
				{
					// Captures the current relative position only at the moment the flag becomes
					// true; Transform then reapplies it each pass, so the object keeps its
					// proportion of a resized parent.
					_fixedRelativeX = relativeX;
				}
			}
		}

		public virtual bool fixedY
		{
			get
			{
				return _fixedY;
			}
			set
			{
				if (_fixedY = value)
				{
					_fixedRelativeY = relativeY;
				}
			}
		}

		public virtual bool fixedPosition
		{
			set
			{
				fixedX = fixedY = value;
			}
		}

		public virtual bool fixedWidth
		{
			get
			{
				return _fixedWidth;
			}
			set
			{
				// Captures the current relative width when enabled, so Transform can restore it
				// against the parent's width each pass.
				if (_fixedWidth = value)
				{
					_fixedRelativeWidth = relativeWidth;
				}
			}
		}

		public virtual bool fixedHeight
		{
			get
			{
				return _fixedHeight;
			}
			set
			{
				if (_fixedHeight = value)
				{
					_fixedRelativeHeight = relativeHeight;
				}
			}
		}

		public virtual bool fixedRect
		{
			set
			{
				fixedWidth = fixedHeight = value;
			}
		}

		public int sliceLeft
		{
			get
			{
				return _sliceGuide.left;
			}
			set
			{
				_sliceGuide.left = value;
			}
		}

		public int sliceRight
		{
			get
			{
				return _sliceGuide.right;
			}
			set
			{
				_sliceGuide.right = value;
			}
		}

		public int sliceTop
		{
			get
			{
				return _sliceGuide.top;
			}
			set
			{
				_sliceGuide.top = value;
			}
		}

		public int sliceBottom
		{
			get
			{
				return _sliceGuide.bottom;
			}
			set
			{
				_sliceGuide.bottom = value;
			}
		}

		public virtual RectGuide sliceGuide
		{
			get
			{
				return _sliceGuide;
			}
			set
			{
				// Copies each edge into both the guide and the style's border. The single-edge
				// slice properties above only change the guide.
				_sliceGuide.left = style.border.left = value.left;
				_sliceGuide.right = style.border.right = value.right;
				_sliceGuide.top = style.border.top = value.top;
				_sliceGuide.bottom = style.border.bottom = value.bottom;
			}
		}

		public virtual float alpha
		{
			get
			{
				return _alpha;
			}
			set
			{
				_alpha = value;
			}
		}

		public virtual XColor color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}

		protected virtual Color currentColor
		{
			set
			{
				GUI.color = value;
			}
		}

		protected bool isMasked
		{
			get
			{
				// Reads the shared state, so it reports whether this object or any ancestor in the
				// current pass has a mask.
				return displayState.isMasked;
			}
		}

		public virtual bool hasMask
		{
			get
			{
				return _hasMask;
			}
			set
			{
				_hasMask = value;
			}
		}

		public virtual float maskWidth
		{
			get
			{
				return _mask.width;
			}
			set
			{
				_mask.width = value;
			}
		}

		public virtual float maskHeight
		{
			get
			{
				return _mask.height;
			}
			set
			{
				_mask.height = value;
			}
		}

		public virtual Vector2 maskSize
		{
			get
			{
				return new Vector2(maskWidth, maskHeight);
			}
			set
			{
				maskWidth = value.x;
				maskHeight = value.y;
			}
		}

		public virtual float maskOffsetX
		{
			get
			{
				return _mask.x;
			}
			set
			{
				_mask.x = value;
			}
		}

		public virtual float maskOffsetY
		{
			get
			{
				return _mask.y;
			}
			set
			{
				_mask.y = value;
			}
		}

		public virtual Vector2 maskOffset
		{
			get
			{
				return new Vector2(maskOffsetX, maskOffsetY);
			}
			set
			{
				maskOffsetX = value.x;
				maskOffsetY = value.y;
			}
		}

		public virtual float rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				_rotation = value;
			}
		}

		public Vector2 forward
		{
			get
			{
				float tRadian = _rotation * Mathf.Deg2Rad;
				return new Vector2(Mathf.Cos(tRadian), Mathf.Sin(tRadian));
			}
			set
			{
				// value.magnitude of zero divides by zero here.
				Vector2 tNormalized = value / value.magnitude;
				// Acos gives 0..pi; for negative y the angle is mirrored to 2pi minus it, so the
				// getter gives the direction back. For example, (0,1) gives 90 degrees. A zero
				// vector divides by zero.
				rotation = (tNormalized.y < 0 ? (2f * Mathf.PI) - Mathf.Acos(tNormalized.x) : Mathf.Acos(tNormalized.x)) * Mathf.Rad2Deg;
			}
		}

		public Vector2 backward
		{
			get
			{
				return -forward;
			}
			set
			{
				forward = -value;
			}
		}

		public Vector2 up
		{
			get
			{
				float tRadian = _rotation * Mathf.Deg2Rad;
				return new Vector2(-Mathf.Sin(tRadian), Mathf.Cos(tRadian));
			}
			set
			{
				// Up is forward rotated by 90 degrees, so setting up derives forward from it. For
				// example, up (0,1) gives forward (1,0).
				forward = new Vector2(value.y, -value.x);
			}
		}

		public Vector2 down
		{
			get
			{
				return -up;
			}
			set
			{
				up = -value;
			}
		}

		///* Bounds *///

		/// <summary>
		/// The x coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public virtual float left
		{
			get
			{
				// Example: x 100, width 40, pivot fraction 0.25 gives left 90 and right 130.
				return _x - pivotX;
			}
			set
			{
				_x = value + pivotX;
			}
		}

		/// <summary>
		/// The x coordinate of the lower-right corner of the rectangle.
		/// </summary>
		public virtual float right
		{
			get
			{
				return _x + _width - _pivotX * _width;
			}
			set
			{
				_x = value + _pivotX * _width - _width;
			}
		}

		/// <summary>
		/// The y coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public virtual float top
		{
			get
			{
				return _y - pivotY;
			}
			set
			{
				_y = value + pivotY;
			}
		}

		/// <summary>
		/// The y coordinate of the lower-right corner of the rectangle.
		/// </summary>
		public virtual float bottom
		{
			get
			{
				return _y + _height - _pivotY * _height;
			}
			set
			{
				// Inverse of the getter: the result keeps the pivot point fixed while the bottom
				// edge lands on value.
				_y = value - _height + _pivotY * _height;
			}
		}

		public Rect screenRect
		{
			get
			{
				Vector2 p = screenPosition;
				// Uses width and height unscaled, so scale and rotation are not reflected in this
				// rectangle.
				return new Rect(p.x - pivotX, p.y - pivotY, width, height);
			}
		}

		public virtual GUIStyle style
		{
			get
			{
				return _style;
			}
			set
			{
				// A null style is ignored and the previous style stays; the constructor creates
				// one, so style is never null here.
				if (value == null)
				{
					return;
				}
				_style = value;
			}
		}

		///* Visibility *///

		public virtual bool visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}

		///* Collision Helpers *///

		/// <summary>
		/// Converts a point to local coordinates.
		/// </summary>
		/// <param name="p_point">The global point.</param>
		/// <returns>A point with local coordinates.</returns>
		public virtual Vector2 ScreenToLocal(Vector2 p_point)
		{
			// Inverting the accumulated input matrix turns stage coordinates into this object's
			// unpivoted local space, whose origin is the top-left corner.
			return screenTransform.inverse.MultiplyPoint(p_point);
		}

		public virtual Vector2 ScreenToLocal(float p_x, float p_y)
		{
			return ScreenToLocal(new Vector2(p_x, p_y));
		}

		/// <summary>
		/// Converts a point to screen coordinates.
		/// </summary>
		/// <param name="p_point">The local point.</param>
		/// <returns>A point with screen coordinates.</returns>
		public virtual Vector2 LocalToScreen(Vector2 p_point)
		{
			return (Vector2)screenTransform.MultiplyPoint(p_point) + pivot;
		}

		public virtual Vector2 LocalToScreen(float p_x, float p_y)
		{
			return LocalToScreen(new Vector2(p_x, p_y));
		}

		public virtual bool ScreenHitTest(float p_x, float p_y)
		{
			return LocalHitTest(ScreenToLocal(p_x, p_y));
		}

		public virtual bool ScreenHitTest(Vector2 p_point)
		{
			return ScreenHitTest(p_point.x, p_point.y);
		}

		public virtual bool LocalHitTest(float p_x, float p_y)
		{
			// The bounds are inclusive, so a point exactly on the right or bottom edge still
			// counts as a hit.
			return p_x >= 0 && p_x <= width && p_y >= 0 && p_y <= height;
		}

		public virtual bool LocalHitTest(Vector2 p_point)
		{
			return LocalHitTest(p_point.x, p_point.y);
		}

		public virtual Matrix4x4 screenTransform
		{
			get
			{
				// A root object always reports identity; otherwise the value is the one stored by
				// the last Transform.
				return parent == null ? Matrix4x4.identity : _screenTransform;
			}
			set
			{
				_screenTransform = value;
			}
		}

		public Matrix4x4 screenTransformNow
		{
			get
			{
				// Composes the parent chain with each object's stored transform on every call
				// instead of reading the cached input matrix. When a mask is active, those stored
				// transforms are viewport-relative.
				return parent == null ? Matrix4x4.identity : parent.screenTransformNow * transform;
			}
		}

		protected Matrix4x4 GetTransform(float p_pivot_x, float p_pivot_y, float p_x, float p_y, float p_scale_x, float p_scale_y, float p_rotation, Rect p_viewport)
		{
			Matrix4x4 matrix = Matrix4x4.identity;

			float viewportX = p_viewport.x;
			float viewportY = p_viewport.y;
			float viewportWidth = p_viewport.width;
			float viewportHeight = p_viewport.height;

			float s_w = stage.width;
			float s_h = stage.height;

			// Rotating about Vector3.back turns positive angles clockwise in GUI space, where y
			// grows downward.
			Matrix4x4 rotationMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(p_rotation, Vector3.back), Vector3.one);
			
			// Viewport and mask offsets are truncated to whole pixels.
			_offsetX = (int)(-viewportX + maskOffsetX);
			_offsetY = (int)(-viewportY + maskOffsetY);
					
			// Maps stage units into the viewport; a zero-width or zero-height viewport divides by
			// zero.
			_viewScaleX = s_w / viewportWidth;
			_viewScaleY = s_h / viewportHeight;

			_pixelX = (int)p_x;
			_pixelY = (int)p_y;

			_objectScaleX = p_scale_x;
			_objectScaleY = p_scale_y;

			_rot00 = rotationMatrix.m00;
			_rot01 = rotationMatrix.m01;
			_rot10 = rotationMatrix.m10;
			_rot11 = rotationMatrix.m11;

			// The cast truncates toward zero, so a pivot of 10.7 becomes -10.
			_negPivotX = (int)-p_pivot_x;
			_negPivotY = (int)-p_pivot_y;

			float vx = (_viewScaleX) * (_objectScaleX);
			float vy = (_viewScaleY) * (_objectScaleY);
			matrix.m00 = vx * _rot00;
			matrix.m01 = vx * _rot01;
			// The translation places the pivot point at (x, y). Example: unit view scale, no
			// rotation, scale 2, pivot (10,20), position (100,50) gives m03 = 2 * -10 + 100 = 80
			// and m13 = 2 * -20 + 50 = 10, so local (10,20) lands on (100,50).
			matrix.m03 = matrix.m00 * _negPivotX + matrix.m01 * _negPivotY +((_viewScaleX) * _pixelX + _offsetX);
			matrix.m10 = vy * _rot10;
			matrix.m11 = vy * _rot11;
			matrix.m13 = matrix.m10 * _negPivotX + matrix.m11 * _negPivotY + ((_viewScaleY) * _pixelY + _offsetY);

			return matrix;
		}

		/// <summary>
		/// A matrix object containing values that affect the scaling and positioning of the object.
		/// </summary>
		public virtual Matrix4x4 transform
		{
			get
			{
				return _transform;
			}
			set
			{
				_transform = value;
			}
		}

	
		private void SetViewport(Rect p_viewport)
		{
			// The unflipped rectangle is saved so PopState and later GetTransform calls can reuse
			// it.
			displayState.viewPort = p_viewport;
			// GL measures y from the bottom, so the rectangle is flipped. Example: stage height
			// 600, y 100 and height 200 give a GL y of 300. Negative values are clamped to zero.
			p_viewport.y = (int)Mathf.Max(0, stage.height - p_viewport.height - p_viewport.y);
			p_viewport.x = (int)Mathf.Max(0, p_viewport.x);
			p_viewport.width = (int)Mathf.Max(0, p_viewport.width);
			p_viewport.height = (int)Mathf.Max(0, p_viewport.height);
			GL.Viewport(p_viewport);
		}

		protected virtual void Transform()
		{
			// Fixed proportions are applied before the matrix is built, so this pass already uses
			// the parent's current size.
			if (_fixedX)
			{
				relativeX = _fixedRelativeX;
			}
			if (_fixedY)
			{
				relativeY = _fixedRelativeY;
			}
			if (_fixedWidth)
			{
				relativeWidth = _fixedRelativeWidth;
			}
			if (_fixedHeight)
			{
				relativeHeight = _fixedRelativeHeight;
			}

			//=============== Drag
			float targetX;
			float targetY;

			if (_isDrag)
			{
				// Remaining distance between the anchored mouse position and the object. Example:
				// mouse 105, anchor 5, x 50 gives 50, so with dragSmooth 0.5 x becomes 75;
				// dragSmooth 1 snaps straight to the cursor.
				targetX = parentMouseX - _dragAnchorX - x;
				targetY = parentMouseY - _dragAnchorY - y;
				x += targetX * _dragSmooth;
				y += targetY * _dragSmooth;
			}

			// This transform is always built against the full stage rect, which keeps input
			// coordinates in stage space.
			Matrix4x4 l_transform = GetTransform(_pivotX * _width, _pivotY * _height, _x, _y, _scaleX, _scaleY, _rotation, stage.rect);
			if (_hasMask)
			{
				// The parent's accumulated matrix times this object's transform gives this
				// object's screen origin, where the mask viewport starts.
				Matrix4x4 _mat = displayState.matrix * l_transform;
				Rect _maskViewPort = new Rect(_mat.m03, _mat.m13, _mask.width, _mask.height);
				// Changes displayState.viewPort, so the next GetTransform call is computed
				// relative to the mask rectangle.
				SetViewport(_maskViewPort);
			}

			_transform = _hasMask ? GetTransform(_pivotX * _width, _pivotY * _height, _x, _y, _scaleX, _scaleY, _rotation, displayState.viewPort) : l_transform;
			
			// Both accumulations stay in displayState until PopState restores the snapshot, so
			// only drawing done before that inherits them.
			displayState.inputMatrix *= l_transform;
			displayState.matrix *= _transform;
			
			_screenTransform = displayState.inputMatrix;
			
			GL.modelview = displayState.matrix;
		}

		public virtual Texture2D texture
		{
			get
			{
				return _texture;
			}
			set
			{
				_texture = value;
			}
		}

		public virtual TextureWrapMode wrapMode
		{
			get
			{
				return _wrapMode;
			}
			set
			{
				_wrapMode = value;
			}
		}
		protected virtual void Start()
		{
			Dispatch(GUIEventType.START);
		}

		protected virtual void Update()
		{
			Dispatch(GUIEventType.UPDATE);
		}

		protected virtual void Draw()
		{
			Dispatch(GUIEventType.DRAW);
		}

		protected virtual void PushState()
		{
			// The snapshot must be taken before any change below, so PopState can undo them all.
			currentDisplayState = displayState;

			displayState.alpha *= _alpha;
			displayState.color *= _color;
			displayState.rotation += _rotation;
			displayState.isMasked = displayState.isMasked || _hasMask;
			// Records this object's texture wrap mode, or Clamp when there is no texture.
			displayState.wrapMode = _texture == null ? TextureWrapMode.Clamp : _texture.wrapMode;

			// Tints drawing with the combined color and combined alpha.
			currentColor = new Color(displayState.color.r, displayState.color.g, displayState.color.b, displayState.alpha);
		}

		protected virtual void PopState()
		{
			displayState = currentDisplayState;
			// Restores the viewport a mask may have changed, as well as GUI.color.
			SetViewport(displayState.viewPort);
			GUI.color = displayState.color;
			if (_texture != null)
			{
				_texture.wrapMode = displayState.wrapMode;
			}
		}

		/// <summary>
		/// Lets subclasses run another object's protected OnGUI, which C# would otherwise block
		/// when called through a base-class reference.
		/// </summary>
		protected void baseOnGUI(GUIDisplayObject p_gui)
		{
			p_gui.OnGUI();
		}


		protected void OnGUI()
		{
			if (!_visible)
			{
				return;
			}

			// Only negative alpha skips drawing; an alpha of 0 still runs the whole pass.
			if (_alpha < 0f)
			{
				return;
			}

			// A negative inherited alpha stops this object and its subtree.
			if (displayState.alpha < 0f)
			{
				return;
			}

			PushState();

			// Transform runs before Start, so Start already sees the screen transform for this
			// pass.
			Transform();
			if (!_hasStarted)
			{
				Start();
				_hasStarted = true;
			}

			// Update is skipped while stage time is not advancing; Draw still runs.
			if (stage.deltaTime > 0)
			{
				Update();
			}

			Draw();

			// Must pair with PushState, or the shared state leaks into sibling objects.
			PopState();
		}

		public GUIDisplayObject()
			: this(defaultName)
		{
		}

		public GUIDisplayObject(string p_name)
		{
			instanceCount++;
			_name = p_name;
			_parent = null;
			_scaleX = _scaleY = 1;
			_visible = true;
			_alpha = 1;
			_color = XColor.white;
			_rotation = 0;
			_style = new GUIStyle();
			_hasMask = false;
			_mask = new Rect();
			_screenTransform = Matrix4x4.identity;
			_sliceGuide = RectGuide.zero;
			_wrapMode = TextureWrapMode.Clamp;
			_transform = Matrix4x4.identity;
			_hasStarted = false;
			// 1 makes dragging follow the cursor exactly.
			_dragSmooth = 1f;
		}

		public void AddListener(GUIEventType p_type, GUIEventHandler p_callback)
		{
			// The enum is cast to its int value so it matches the base dispatcher's key.
			base.AddListener((int)p_type, p_callback);
		}

		public void Dispatch(GUIEventType p_event, params object[] p_args)
		{
			Dispatch((int)p_event, p_args);
		}

		public override void Dispatch(int p_type, params object[] p_args)
		{
			// The event records this object as its target, and the target stays unchanged while it
			// bubbles.
			GUIBaseEvent _event = new GUIBaseEvent(p_type, p_args);
			_event.target = this;
			DispatchGUIBaseEvent(_event);
		}

		protected void DispatchGUIBaseEvent(GUIBaseEvent p_event)
		{
			// currentTarget is updated at each level so handlers can see which object is currently
			// dispatching.
			p_event.currentTarget = this;
			base.Dispatch(p_event);

			// Don't bubble if it's on the root
			if (parent == null)
			{
				return;
			}

			// Don't bubble to the stage
			if (parent == stage)
			{
				return;
			}

			// Can we bubble?
			if (p_event.stopPropagation)
			{
				return;
			}
			// Recursion stops at the root or the stage, or once a handler sets stopPropagation.
			parent.DispatchGUIBaseEvent(p_event);
		}
	}
}
