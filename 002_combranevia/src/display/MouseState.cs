namespace com.branevia.display
{
/// <summary>
/// Store mouse states.
/// </summary>
    public enum MouseState { ENTER = 0, OVER = 1, EXIT = 2, DOWN = 3, HOLD = 4, UP = 5, DRAG = 6, CLICK = 7, MOVE = 8, DOUBLE_CLICK = 9};
}
