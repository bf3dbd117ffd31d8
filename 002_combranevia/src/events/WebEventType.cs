/*
 * Declares the stages of a web request and the handler signature that receives a WebEvent.
 */
namespace com.branevia.events
{
	public enum WebEventType
	{
		COMPLETE,
		TIMEOUT,
		PROGRESS,
		ERROR,
		START,
	}

	public delegate void WebEventHandler( WebEvent ev );
}
