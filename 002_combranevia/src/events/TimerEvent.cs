using com.branevia.events;

namespace com.branevia.events
{
	/// <summary>
	/// Timer events.
	/// </summary>
	public class TimerEvent : BaseEvent
	{
		/// <summary>
		/// The target.
		/// </summary>
		public com.branevia.system.Timer target;
		
		/// <summary>
		/// The type.
		/// </summary>
		public TimerEventType type;		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="com.branevia.events.TimerEvent"/> class.
		/// </summary>
		/// <param name='p_type'>
		/// Type.
		/// </param>
		/// <param name='p_args'>
		/// This params are sent to handle of event. 
		/// </param>
		public TimerEvent(TimerEventType p_type, params object[] p_args) : base((int)p_type, p_args)
		{
			// The type is kept both as the base int code and as the typed enum.
			type = p_type;
		}
	}
}
