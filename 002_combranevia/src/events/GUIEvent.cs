/*
 * Declares the event-type codes for GUI lifecycle, mouse, stage and text events. GUIEventType
 * numbers itself implicitly from 0, while the mouse, stage and text enums use separate explicit
 * hex ranges, so their values never overlap one another.
 */
namespace com.branevia.events
{
	public enum GUIEventType
	{
		INITIALIZED,
		START,
		ADDED,
		REMOVED,
		UPDATE,
		DRAW
	}

	public enum GUIMouseEventType
	{
		MOUSE_OVER      = 0x28,
		MOUSE_OUT       = 0x29,
		MOUSE_DOWN      = 0x2a,
		MOUSE_MOVE      = 0x2b,
		MOUSE_HOLD      = 0x2c,
		MOUSE_STAY      = 0x2d,
		MOUSE_UP        = 0x2e,
		MOUSE_CLICK     = 0x2f,
		MOUSE_WHEEL     = 0x30,
		MOUSE_DOUBLE_CLICK = 0x31,
		// Short names the game uses.
		OVER            = MOUSE_OVER,
		/// <summary>
		/// Each short name equals its full name's value, and PRESS and DOWN both equal MOUSE_DOWN.
		/// A switch may list only one of each pair, and Enum.ToString may return either name.
		/// </summary>
		OUT             = MOUSE_OUT,
		DOWN            = MOUSE_DOWN,
		PRESS           = MOUSE_DOWN,
		UP              = MOUSE_UP,
		CLICK           = MOUSE_CLICK,
		DOUBLE_CLICK    = MOUSE_DOUBLE_CLICK,
	}

	public enum GUIStageEventType
	{
		RESIZE          = 0x14,
		FULL_SCREEN     = 0x15,
		/// <summary>
		/// RESIZED and STAGE_RESIZE hold RESIZE's value, so a test against any of the three matches
		/// the same events.
		/// </summary>
		RESIZED         = RESIZE,
		STAGE_RESIZE    = RESIZE,
	}

	public enum GUITextEventType
	{
		TEXT_FIELD_CHANGE = 0x3c,
		TEXT_FIELD_ENTER_PRESS = 0x3d,
		TEXT_FIELD_ERASE = 0x3e,
	}

}
