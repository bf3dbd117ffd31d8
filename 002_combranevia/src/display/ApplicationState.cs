namespace com.branevia.display
{
/// <summary>
/// Application states.
/// </summary>
    public enum ApplicationState { PAUSE = 0, UNPAUSE = 1, QUIT = 2, LEVEL_LOAD = 3 }
}
