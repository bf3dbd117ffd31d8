/*
 * Event raised by an InputLog<T>; it stores its InputLogEventType both as the int code for
 * BaseEvent and in type.
 */
using com.branevia.input;

namespace com.branevia.events
{
    public class InputLogEvent<T> : BaseEvent 
    {
        public InputLog<T> target;
        public InputLogEventType type;

        public InputLogEvent(InputLogEventType p_type, params object[] p_args) : base((int)p_type, p_args) {
            type = p_type;
        }
    }
}
