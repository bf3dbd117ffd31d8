/*
 * Quintic easing curves that map 0..1 to 0..1: In is r^5, which starts slowly, and Out expands 1 -
 * (1 - r)^5, which starts fast. At r = 0.5 they give 0.03125 and 0.96875.
 */
using UnityEngine;

namespace com.branevia.motion.tween.transition
{
    public class QuinticEase
    {
        #region Constructor
        public QuinticEase()
        {
            
        }
        #endregion

        #region Static Methods

        public static TransitionHandler In = delegate(float p_r)
        {
            return p_r * p_r * p_r * p_r * p_r;
        };

        public static TransitionHandler Out = delegate(float p_r)
        {
            return p_r * (p_r * (p_r * (p_r * (p_r - 5f) + 10f) - 10f) + 5f);
        };
        #endregion
    }
}
