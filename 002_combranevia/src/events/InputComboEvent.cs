/*
 * Event holding an InputCombo target and its type, passing the type's integer value and arguments
 * to BaseEvent.
 */
namespace com.branevia.events
{
    public class InputComboEvent<T> : BaseEvent
    {
        public  com.branevia.input.InputCombo<T>   target;
        public  InputComboEventType         type;

        public  InputComboEvent(InputComboEventType p_type, params object[] p_args) : base((int)p_type, p_args)
        {
            type = p_type;
        }
    }

}
