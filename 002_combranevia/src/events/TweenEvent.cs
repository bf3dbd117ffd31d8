using System;
using com.branevia.motion.tween;

namespace com.branevia.events {

	/// <summary>
	/// Event raised for a tween node. The constructor sets the type; callers assign the target
	/// after construction.
	/// </summary>
	public class TweenEvent : com.branevia.events.BaseEvent {

		public TweenNode target;
		public TweenEventType type;

		/// <summary>
		/// The enum value is passed to the base as an int and used as the event id.
		/// </summary>
		public TweenEvent(TweenEventType p_type, params Object[] p_args) 
		: base((int) p_type, p_args) { type = p_type; }
	}
}
