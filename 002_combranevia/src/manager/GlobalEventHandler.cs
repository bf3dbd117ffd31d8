/*
 * Declares a callback that takes a context string, an event name and any number of extra
 * arguments.
 */
namespace com.branevia.manager
{
	public delegate void GlobalEventHandler( string context, string ev, params object[] args );
}
