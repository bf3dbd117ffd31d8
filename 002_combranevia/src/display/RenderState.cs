namespace com.branevia.display
{
/// <summary>
/// Render states.
/// </summary>
    public enum RenderState { PRE_CULL = 0, PRE_RENDER = 1, POST_RENDER = 2, RENDER_OBJECT = 3, RENDER_IMAGE = 4, WILL_RENDER = 5 };
}
