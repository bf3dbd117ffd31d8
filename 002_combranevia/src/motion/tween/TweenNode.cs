/*
 * Runs one animation step for a target through start, delay, awake, update and completion on
 * successive Update calls. At each stage it sets state, calls the matching hook on the ITweenable,
 * then dispatches a TweenEvent that carries the node as target. Elapsed time drives ratio from 0
 * to 1. Finish or Cancel marks the node completed, so later Updates return at once.
 */
using com.branevia.events;
using UnityEngine;

namespace com.branevia.motion.tween
{
    /// <summary>
    /// Represents a single step of an animation.
    /// </summary>
    public class TweenNode : EventDispatcher<TweenEventType, TweenEventHandler>
    {
        public bool hasStarted;
        public bool hasAwaken;
        public bool isCompleted;

        public ITweenable tween;
        public float elapsed;
        public float duration;
        public float ratio;
        private float iduration;
        public float delay;
        public TweenEventType state;
        public object target;
        public string property;

        private bool _paused;

         public TweenNode(ITweenable p_tween, object p_target, string p_property, float p_duration):this(p_tween, p_target, p_property, p_duration, 0f)
        { }

        public TweenNode(ITweenable p_tween, object p_target, string p_property, float p_duration, float p_delay)
            
        {
            hasStarted = false;
            hasAwaken = false;
            isCompleted = false;
            elapsed = 0; 
            duration = p_duration;
            // The reciprocal is cached so Update multiplies instead of dividing. A zero or
            // negative duration stores 0.
            iduration = duration <= 0f ? 0 : 1f / duration;
            ratio = 0; // 0 a 1
            delay = p_delay;
            tween = p_tween;
            property = p_property;
            target = p_target;
            
            state = TweenEventType.CREATED;
        }

        public bool paused 
        {
            get { return _paused;}
            set
            {
                _paused = value;
                // Dispatches on every assignment, even when the value is unchanged.
                Dispatch(value ? TweenEventType.PAUSE : TweenEventType.UNPAUSE);
            }
        }

        public void Cancel()
        {
            isCompleted = true;
            state = TweenEventType.CANCEL;
            // The tween hook runs before listeners are told, here and at every other stage.
            tween.TweenCancel(this);
            Dispatch(TweenEventType.CANCEL);
        }

        public void Finish()
        {
            isCompleted = true;
            state = TweenEventType.COMPLETE;
            tween.TweenComplete(this);
            Dispatch(TweenEventType.COMPLETE);
        }

        public void Update(float p_dt)
        {

            if (isCompleted)  return;
            if (_paused) return;

            // A target that becomes null cancels the node on the next Update that reaches this
            // check.
            if (target == null)
            {
                Cancel();
                return;
            }
            
            if (!hasStarted)
            {
                hasStarted = true;
                state = TweenEventType.START;
                tween.TweenStart(this);
                Dispatch(TweenEventType.START);
                // The START frame does nothing else; the delay begins on the next Update.
                return;
            }

            if (!hasAwaken)
            {
                // DELAY is dispatched on every waiting frame, including the one where the delay
                // runs out. AWAKE follows in that same frame, and the first UPDATE comes one
                // Update later.
                delay -= p_dt;
                delay = delay < 0f ? 0f : delay;
                state = TweenEventType.DELAY;
                tween.TweenDelay(this);
                Dispatch(TweenEventType.DELAY);
                if (delay <= 0f)
                {
                    hasAwaken = true;                    
                    state = TweenEventType.AWAKE;
                    tween.TweenAwake(this);
                    Dispatch(TweenEventType.AWAKE);
                }
                return;
            }

            // Clamps before the ratio is computed, so the final UPDATE sees exactly 1 (duration
            // times its reciprocal can round to just under 1).
            elapsed = elapsed > duration ? duration : elapsed;
            ratio = (iduration > 0f && elapsed == duration) ? 1f : elapsed * iduration;

            state = TweenEventType.UPDATE;
            tween.TweenUpdate(this);
            Dispatch(TweenEventType.UPDATE);

            if (ratio >= 1)
            {
                Finish();
                return;
            }
           
            // elapsed advances after the update is reported, so each UPDATE lags one frame.
            // Example: duration 0.5 with dt 0.25 gives ratios 0, 0.5 and 1, and the third one
            // finishes.
            elapsed += p_dt;
        }

        public override void Dispatch(TweenEventType p_event, params object[] p_args)
        {
            // Overrides the base typed Dispatch so listeners receive a TweenEvent whose target is
            // this node.
            TweenEvent ev = new TweenEvent(p_event, p_args);
            ev.target = this;
            base.Dispatch(ev);
        }
    }
}
