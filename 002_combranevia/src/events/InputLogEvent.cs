using com.branevia.input;

namespace com.branevia.events
{
    public class InputLogEvent<T> : BaseEvent 
    {
        public InputLog<T> target;
        public InputLogEventType type;

        /// <summary>
        /// The base event code is always 0 here; the kind is held only in the type field.
        /// </summary>
        public InputLogEvent(InputLogEventType p_type, params object[] p_args) : base(0, p_args) {
            type = p_type;
        }
    }
}
