namespace com.valnonex.buttons
{
    /// <summary>
    /// Values run from 0x50 in declared order, apart from the GUI event ids (0 to 0x3e) that a
    /// Button dispatches too; reordering changes every numeric value. FINISH_SHOWING and
    /// FINISH_HIDING are the ends of Show and Hide.
    /// </summary>
    public enum ButtonEventType
    {
        CLICK = 0x50, DOUBLE_CLICK, OVER, OUT, DOWN, UP, HIDE, SHOW,
        FINISH_HIDING = HIDE, FINISH_SHOWING = SHOW
    }
}
