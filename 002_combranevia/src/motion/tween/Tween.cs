/*
 * Tweens one property through TweenNode callbacks. Awake reads the start value by reflection. Each
 * update writes a value blended between start and target along the transition curve, and
 * completion writes the exact target.
 */
using UnityEngine;

using com.branevia.math;
using com.branevia.system;
using com.branevia.motion.tween.transition;


namespace com.branevia.motion.tween
{
    class Tween { }

    public class Tween<T> : ITweenable
    {
        public T                value;

        public T                startValue;
        private TransitionHandler   transition;

        public Tween(T p_value, TransitionHandler p_transition)
        {
            value = p_value;
            // A null transition falls back to linear easing.
            transition = p_transition == null ? LinearEase.Ease : p_transition;
        }

        public void             TweenStart(TweenNode p_node)
        {
        }
        public void             TweenDelay(TweenNode p_node)
        {
        }
        public void             TweenAwake(TweenNode p_node)
        {
            startValue = Reflection.GetValue<T> (p_node.target, p_node.property);
            // If the property read gives null, the node is cancelled and never animates.
            if (startValue == null)
            {
                p_node.Cancel ();
            }
        }
        public void             TweenUpdate(TweenNode p_node)
        {
            Reflection.SetValue (p_node.target, p_node.property, XMath<T>.Lerp (startValue, value, transition (p_node.ratio)));
        }

        public void             TweenComplete(TweenNode p_node)
        {
            Reflection.SetValue (p_node.target, p_node.property, value);
        }

        public bool             TweenOverlap(TweenNode p_node, TweenNode p_overlap)
        {
            if (p_overlap.hasAwaken)
            {
                // Once the overlapping node has awakened, whichever node has more elapsed time is
                // cancelled; on a tie the current node is cancelled.
                TweenNode   toCancel = (p_node.elapsed < p_overlap.elapsed) ? p_overlap : p_node;
                toCancel.Cancel ();
                return true;
            }
            // An overlap with a node that has not awakened yet leaves both running.
            return false;
        }

        public void             TweenCancel(TweenNode p_node)
        {
        }
    }
}
