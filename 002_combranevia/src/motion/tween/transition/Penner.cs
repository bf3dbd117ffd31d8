/*
 * Easing curves as static TransitionHandler delegates: each maps progress t, expected from 0 to 1,
 * to an eased value that is 0 at t=0 and 1 at t=1, up to float rounding for the sine curves. The
 * private helpers take start b, change c and duration d; the public delegates call them with b=0,
 * c=1, d=1, or, for the OutIn forms, join an Out curve from 0 to 0.5 over the first half with an
 * In curve from 0.5 to 1 over the second. In starts slow, Out ends slow, InOut is slow at both
 * ends.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace com.branevia.motion.tween.transition
{
    public class Penner
    {
        public static TransitionHandler EaseNone = delegate(float t)
        {
            return t;
        };
        public static TransitionHandler EaseInQuad = delegate(float t)
        {
            return Penner._EaseInQuad(t, 0f, 1f, 1f);
        };
        public static TransitionHandler EaseOutQuad = delegate(float t)
        {
            return Penner._EaseOutQuad(t, 0f, 1f, 1f);
        };
        public static TransitionHandler EaseInOutQuad = delegate(float t)
        {
            // Doubling t splits the curve at the midpoint: a quadratic rising to 0.5, then a
            // mirrored one to 1. t=0.25 gives 0.5*0.5*0.5 = 0.125; t=0.75 becomes 0.5 after the
            // shift and gives -0.5*(0.5*-1.5 - 1) = 0.875.
            if ((t *= 2f) < 1f)
            {
                return 0.5f * t * t;
            }

            t -= 1f;
            return -0.5f * (t * (t - 2f) - 1f);
        };
        public static TransitionHandler EaseOutInQuad = delegate(float t)
        {
            // t=0.25 maps to _EaseOutQuad(0.5, 0, 0.5, 1) = -0.5*0.5*(0.5-2) = 0.375, ahead of
            // linear because the first half eases out.
            if (t < 0.5f)
            {
                return Penner._EaseOutQuad(t * 2f, 0f, 0.5f, 1f);
            }

            return Penner._EaseInQuad(t * 2f - 1f, 0.5f, 0.5f, 1f);
        };
        public static TransitionHandler EaseInCubic = delegate(float t)
        {
            return Penner._EaseInCubic(t, 0f, 1f, 1f);
        };
        public static TransitionHandler EaseOutCubic = delegate(float t)
        {
            return Penner._EaseOutCubic(t, 0f, 1f, 1f);
        };
        public static TransitionHandler EaseInOutCubic = delegate(float t)
        {
            if ((t *= 2f) < 1f)
            {
                return 0.5f * t * t * t;
            }

            // Shifting by 2 rather than 1 makes t run from -1 to 0 in the second half, so t*t*t +
            // 2 goes from 1 to 2 and the halved result from 0.5 to 1.
            t -= 2f;
            return 0.5f * (t * t * t + 2f);
        };

        public static TransitionHandler EaseOutInCubic = delegate(float t)
        {
            if (t < 0.5f)
            {
                return Penner._EaseOutCubic(t * 2f, 0f, 0.5f, 1f);
            }

            return Penner._EaseInCubic(t * 2f - 1f, 0.5f, 0.5f, 1f);
        };

        public static TransitionHandler EaseInQuart = delegate(float t)
        {
            return t * t * t * t;
        };
        public static TransitionHandler EaseOutQuart = delegate(float t)
        {
            return Penner._EaseOutQuart(t, 0f, 1f, 1f);
        };
        public static TransitionHandler EaseInOutQuart = delegate(float t)
        {
            if ((t *= 2f) < 1f)
            {
                return 0.5f * t * t * t * t;
            }

            t -= 2f;
            return -0.5f * (t * t * t * t - 2f);
        };

        public static TransitionHandler EaseOutInQuart = delegate(float t)
        {
            if (t < 0.5f)
            {
                return Penner._EaseOutQuart(t * 2f, 0f, 0.5f, 1f);
            }

            return Penner._EaseInQuart(t * 2f - 1f, 0.5f, 0.5f, 1f);
        };

        public static TransitionHandler EaseInQuint = delegate(float t)
        {
            return t * t * t * t * t;
        };
        public static TransitionHandler EaseOutQuint = delegate(float t)
        {
            // Equals 1 - (1-t) to the fifth, the quintic in curve run backwards and flipped.
            return (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f) * (t - 1f) + 1f;
        };
        public static TransitionHandler EaseInOutQuint = delegate(float t)
        {
            if ((t *= 2f) < 1f)
            {
                return 0.5f * t * t * t * t * t;
            }

            t -= 2f;
            return 0.5f * (t * t * t * t * t + 2f);
        };

        public static TransitionHandler EaseInSine = delegate(float t)
        {
            // 1.5707964 is π/2, so t from 0 to 1 sweeps a quarter cosine wave, flat at the start.
            return -1f * Mathf.Cos(t * 1.5707964f) + 1f;
        };
        public static TransitionHandler EaseOutSine = delegate(float t)
        {
            return Mathf.Sin(t * 1.5707964f);
        };
        public static TransitionHandler EaseInOutSine = delegate(float t)
        {
            // Half a cosine period over t gives 0 at t=0, 0.5 at t=0.5 and 1 at t=1.
            return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
        };

        public static TransitionHandler EaseOutInSine = delegate(float t)
        {
            if (t < 0.5f)
            {
                return Penner._EaseOutSine(t * 2f, 0f, 0.5f, 1f);
            }

            return Penner._EaseInSine(t * 2f - 1f, 0.5f, 0.5f, 1f);
        };

        /// <summary>
        /// t/d normalises time; the result runs from b at t=0 to b+c at t=d, as in every helper
        /// below.
        /// </summary>
        private static float _EaseInQuad(float t, float b, float c, float d)
        {
            t /= d;
            return c * t * t + b;
        }

        private static float _EaseOutQuad(float t, float b, float c, float d)
        {
            t /= d;
            return -c * t * (t - 2f) + b;
        }

        private static float _EaseInCubic(float t, float b, float c, float d)
        {
            t /= d;
            return c * t * t * t + b;
        }

        /// <summary>
        /// Shifting t to t/d - 1 makes it run from -1 to 0, so t*t*t + 1 rises from 0 to 1 with
        /// zero slope at the end.
        /// </summary>
        private static float _EaseOutCubic(float t, float b, float c, float d)
        {
            t = t / d - 1f;
            return c * (t * t * t + 1f) + b;
        }

        private static float _EaseInQuart(float t, float b, float c, float d)
        {
            t /= d;
            return c * t * t * t * t + b;
        }

        /// <summary>
        /// Here t to the fourth minus 1 runs from 0 to -1, and the negated c turns that into a rise
        /// from b to b+c.
        /// </summary>
        private static float _EaseOutQuart(float t, float b, float c, float d)
        {
            t = t / d - 1f;
            return -c * (t * t * t * t - 1f) + b;
        }

        private static float _EaseInSine(float t, float b, float c, float d)
        {
            return -c * Mathf.Cos(t / d * 1.5707964f) + c + b;
        }

        private static float _EaseOutSine(float t, float b, float c, float d)
        {
            return c * Mathf.Sin(t / d * 1.5707964f) + b;
        }

        public Penner()
        {
        }
    }
}
