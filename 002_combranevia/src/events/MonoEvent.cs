using System;
using com.branevia.display;

namespace com.branevia.events {
	
	/// <summary>
	/// Event for a MonoObject. target keeps its default until the caller sets it.
	/// </summary>
	public class MonoEvent : com.branevia.events.BaseEvent {
		public MonoObject target;
		public MonoEventType type;
		public MonoEvent(MonoEventType p_type, params Object[] p_args) : base((int) p_type, p_args) { type = p_type; }
	}
}
