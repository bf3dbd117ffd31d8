/*
 * Declares the stages of an input combo and the generic handler signature that receives an
 * InputComboEvent<T>.
 */
namespace com.branevia.events
{
	public enum InputComboEventType
	{
		COMBO_START,
		COMBO_UPDATE,
		COMBO_MATCH,
		COMBO_MISS
	}

	public delegate void InputComboEventHandler< T >( InputComboEvent< T > ev );
}
