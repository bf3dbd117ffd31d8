/*
 * Declares a callback that receives an event name string and a data string.
 */
namespace com.branevia.net
{
	public delegate void ExternalEventSimple( string p_evt, string p_data );
}
