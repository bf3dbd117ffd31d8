/*
 * Declares the event categories and handler signature for MonoEvent. The values are implicit, from
 * START as 0 to EXTERNAL as 19, so reordering the members changes them.
 */
namespace com.branevia.events
{
	public enum MonoEventType
	{
		START,
		AWAKE,
		DISPOSE,
		LATE_UPDATE,
		FIXED_UPDATE,
		UPDATE,
		GUI,
		PLAYER,
		SERVER,
		MASTER_SERVER,
		NETWORK,
		MOUSE,
		TRIGGER,
		COLLISION,
		RESET,
		APPLICATION,
		ACTIVITY,
		JOINT,
		RENDER,
		EXTERNAL
	}

	public delegate void MonoEventHandler( MonoEvent ev );
}
