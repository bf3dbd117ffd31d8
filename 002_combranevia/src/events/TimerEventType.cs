/*
 * Declares the stages of a timer and the handler signature that receives a TimerEvent.
 */
namespace com.branevia.events
{
	public enum TimerEventType
	{
		START,
		UPDATE,
		PAUSE,
		UNPAUSE,
		STOP,
		STEP,
		RESET,
		COMPLETE
	}

	public delegate void TimerEventHandler( TimerEvent ev );
}
