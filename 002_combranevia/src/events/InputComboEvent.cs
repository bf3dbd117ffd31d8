namespace com.branevia.events
{
    /// <summary>
    /// Base event code is fixed at 0; the combo event kind is kept in type.
    /// </summary>
    public class InputComboEvent<T> : BaseEvent
    {
        public  com.branevia.input.InputCombo<T>   target;
        public  InputComboEventType         type;

        public  InputComboEvent(InputComboEventType p_type, params object[] p_args) : base(0, p_args)
        {
            type = p_type;
        }
    }

}
