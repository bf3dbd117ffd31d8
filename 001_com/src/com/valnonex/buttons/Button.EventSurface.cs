using UnityEngine;
using com.branevia.gui;
using com.branevia.events;

namespace com.valnonex.buttons
{
public partial class Button
{
		/// <summary>
		/// Builds the event sprite on top of the state sprites. The hit rect starts at the size of
		/// the largest state texture.
		/// </summary>
		private void InitSurface()
		{
				DummieForEvents = new GUISprite();
				AddChild(DummieForEvents);

				_surfaceDispatchMouseEvents = new Rect(0, 0,
						Mathf.Max(Idle.texture.width, Mathf.Max(Over.texture.width, Down.texture.width)),
						Mathf.Max(Idle.texture.height, Mathf.Max(Over.texture.height, Down.texture.height)));

				SetColorSurface();
				UpdateSurface();
				AddListeners();
		}

		public void AddListener(ButtonEventType p_type, GUIEventHandler p_callback)
		{
				AddListener((int)p_type, p_callback);
		}

		public void RemoveListener(ButtonEventType p_type, GUIEventHandler p_callback)
		{
				RemoveListener((int)p_type, p_callback);
		}

		public void Dispatch(ButtonEventType p_type, params object[] p_args)
		{
				Dispatch((int)p_type, p_args);
		}
}
}
