namespace com.valnonex.buttons
{
    /// <summary>
    /// Values run from 0 in declared order, so CLICK is 0; reordering changes every numeric value.
    /// </summary>
    internal enum ButtonEvents
    {
        CLICK, DOUBLE_CLICK, OVER, OUT, DOWN, UP, HIDE, SHOW
    }
}
