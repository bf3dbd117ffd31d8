/*
 * Cubic easing curves as TransitionHandler delegates that map a progress ratio to an eased value.
 * Each maps 0 to 0 and 1 to 1; at 0.5, In gives 0.125, Out gives 0.875, and InOut and OutIn give
 * 0.5.
 */
namespace com.branevia.motion.tween.transition
{
    public class CubicEase
    {
        public static TransitionHandler In      = new TransitionHandler(delegate(float ratio) { return (ratio * ratio * ratio); });
        public static TransitionHandler Out     = new TransitionHandler(delegate(float ratio) { return (ratio * ((ratio - 3) * ratio + 3)); });
        public static TransitionHandler InOut   = new TransitionHandler(delegate(float ratio) { return (-2 * ratio * (ratio * (ratio - 1.5f))); });
        public static TransitionHandler OutIn   = new TransitionHandler(delegate(float ratio) { return (ratio * (ratio * (4 * ratio - 6) + 3)); });
        /// <summary>
        /// These leave the 0..1 range: BackIn(0.25) is -0.125 and OutBack(0.75) is 1.125.
        /// </summary>
        public static TransitionHandler BackIn  = new TransitionHandler(delegate(float ratio) { return (ratio * (4 * ratio - 3) * ratio); });
        public static TransitionHandler OutBack = new TransitionHandler(delegate(float ratio) { return (ratio * (ratio * (4 * ratio - 9) + 6)); });
    }
}
