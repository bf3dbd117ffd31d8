/*
 * Declares the stages of an input log and the generic handler signature that receives an
 * InputLogEvent<T>.
 */
namespace com.branevia.events
{
	public enum InputLogEventType
	{
		START,
		UPDATE,
		COMPLETE,
		IDLE
	}

	public delegate void InputLogEventHandler< T >( InputLogEvent< T > ev );
}
