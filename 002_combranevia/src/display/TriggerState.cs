namespace com.branevia.display
{
/// <summary>
/// Trigger state.
/// </summary>
    public enum TriggerState { ENTER = 0, EXIT = 1, STAY = 2 }
}
