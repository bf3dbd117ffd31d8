/*
 * Quadratic easing curves that map ratio 0 to 0 and ratio 1 to 1; OutBack peaks at 4/3 at ratio
 * 2/3, and BackIn dips to -1/3 at ratio 1/3.
 */
namespace com.branevia.motion.tween.transition
{
    public class QuadraticEase : object
    {
        static public TransitionHandler In = delegate (float p_r)
        {
            return p_r * p_r;
        };
        static public TransitionHandler Out = delegate (float p_r)
        {
            return p_r * (-p_r + 2f);
        };
        static public TransitionHandler OutBack = delegate (float p_r)
        {
            return p_r * (-3.0f * p_r + 4.0f);
        };
        static public TransitionHandler BackIn = delegate (float p_r)
        {
            return p_r * (3.0f * p_r - 2.0f);
        };
    }

}
