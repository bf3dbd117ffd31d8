namespace com.branevia.display
{
/// <summary>
/// Stage state.
/// </summary>
    public enum StageEvent{ RESIZE = 0};
}
