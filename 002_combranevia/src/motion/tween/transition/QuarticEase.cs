/*
 * Quartic easing curves that each start at 0 and end at 1 over ratio 0 to 1. Out equals 1 - (1 -
 * r)^4. At r 0.5, BackIn gives -0.9375 and OutBack gives 1.375, so both leave the 0 to 1 range.
 */
namespace com.branevia.motion.tween.transition
{
    public class QuarticEase : object
    {
        static public TransitionHandler In = delegate (float p_r)
        {
            return p_r * p_r * p_r * p_r;
        };
        static public TransitionHandler Out = delegate (float p_r)
        {
            return p_r * (p_r * (p_r * (-p_r + 4.0f) - 6.0f) + 4.0f);
        };
        static public TransitionHandler OutIn = delegate (float p_r)
        {
            return p_r * (p_r * (p_r * (p_r + 2.0f) - 4.0f) + 2.0f);
        };
        static public TransitionHandler BackIn = delegate (float p_r)
        {
            return p_r * (p_r * (p_r * (p_r + 2.0f) + 1.0f) - 3.0f);
        };
        static public TransitionHandler OutBack = delegate (float p_r)
        {
            return p_r * (p_r * (p_r * (-2.0f * p_r + 10.0f) - 15.0f) + 8.0f);
        };
    }
}
