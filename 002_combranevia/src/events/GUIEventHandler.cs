/*
 * Declares the callback signature that receives GUI events.
 */
namespace com.branevia.events
{
	public delegate void GUIEventHandler(GUIBaseEvent p_event);
}
