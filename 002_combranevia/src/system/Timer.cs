/*
 * A countdown that TimerManager steps each frame. Start registers it, Update advances elapsed and
 * raises events to listeners through the dispatcher base, and the manager drops it on completion.
 * A cycle ends on the Update after elapsed has reached duration. repeat counts extra cycles, so
 * repeat n runs n + 1 cycles before COMPLETE. The static helpers build one-cycle timers that act
 * on completion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using com.branevia.events;
using com.branevia.manager;

namespace com.branevia.system
{
    public class Timer : EventDispatcher<TimerEventType, TimerEventHandler>
    {
        public float duration;
        public float elapsed;
        public bool hasStarted;

        /// <summary>
        /// Tracks registration with TimerManager. Only Start sets it and only Stop clears it, so
        /// removal on completion or by Dispose leaves it true and a later Start does not register
        /// again.
        /// </summary>
        private bool _added;
        private bool _paused;
        public bool paused {
            get { return _paused;  }
            // PAUSE or UNPAUSE is dispatched on every assignment, even when the value is unchanged.
            set {
                _paused = value;
                this.Dispatch(value ? TimerEventType.PAUSE : TimerEventType.UNPAUSE);
            }
        }

        public float ratio {
            get {
                // Zero for a duration of zero or less, which avoids dividing by zero.
                return duration <= 0 ? 0 : (elapsed / duration);
            }
        }

        public bool isCompleted;
        private int initialRepeat;
        public int repeat;

        public Timer(float p_duration, int p_repeat)
        {
            hasStarted = false;
            _paused = false;
            isCompleted = false;
            _added = false;
            elapsed = 0;

            duration = p_duration;
            initialRepeat = repeat = p_repeat;
        }

        public Timer(float p_duration) : this(p_duration, 0) {}

        /// <summary>
        /// Clears the pause directly, without dispatching UNPAUSE.
        /// </summary>
        public void Start()
        {
            _paused = false;
            if(!_added)
            {
                TimerManager.Add(this);
            
                _added = true;
            }
        }

        /// <summary>
        /// Rewinds and unregisters but keeps repeat and isCompleted; STOP is dispatched only if the
        /// timer was registered.
        /// </summary>
        public void Stop()
        {
            elapsed = 0;
            _paused = false;
            hasStarted = false;
            if(_added)
            {
                TimerManager.Remove(this);
                this.Dispatch(TimerEventType.STOP);
                _added = false;
            }
        }

        /// <summary>
        /// Restores repeat and clears completion, but leaves registration as it is.
        /// </summary>
        public void Reset()
        {
            elapsed = 0;
            _paused = false;
            repeat = initialRepeat;
            isCompleted = false;
            hasStarted = false;
            this.Dispatch(TimerEventType.RESET);
        }

        public void Dispose() { TimerManager.Remove(this);  }

        /// <summary>
        /// Trace with duration 0.5, dt 0.2 and repeat 0: the first three calls raise UPDATE, with
        /// START before it on the first call, and take elapsed to 0.2, 0.4 and 0.5 (clamped from
        /// 0.6). The fourth call sees elapsed &gt;= duration, raises UPDATE and STEP, drops repeat
        /// to -1 and raises COMPLETE.
        /// </summary>
        public void Update(float p_dt)
        {
            if(isCompleted) return;
            if(paused) return;
        
            if(!hasStarted) {
                hasStarted = true;
                this.Dispatch(TimerEventType.START);
            }
        
            if(elapsed >= duration) {
                this.Dispatch(TimerEventType.UPDATE);
                this.Dispatch(TimerEventType.STEP);
            
                // repeat 1 runs two cycles: the first end drops it to 0 and rewinds, and the
                // second drops it to -1 and completes.
                if(--repeat < 0) {
                    isCompleted = true;
                    this.Dispatch(TimerEventType.COMPLETE);
                    return;
                }
            
                elapsed = 0;
                return;
            }
        
            // UPDATE goes out before elapsed advances, so listeners read the value from before
            // this step.
            this.Dispatch(TimerEventType.UPDATE);
            elapsed += p_dt;
            
            if(elapsed > duration)
                elapsed = duration;
        }

        /// <summary>
        /// Wraps the event kind and arguments in a TimerEvent whose target is this timer. Every
        /// dispatch, including PAUSE from the paused setter, goes through here.
        /// </summary>
        public override void Dispatch(TimerEventType p_event, params object[] p_args) {
            TimerEvent e = new TimerEvent(p_event, p_args);
                e.target = this;
    
            base.Dispatch(e);
        }

        public static Timer Create(float p_duration, int p_repeat)
        {
            return new Timer(p_duration, p_repeat);
        }

        /// <summary>
        /// The one handler receives COMPLETE, START and UPDATE but not STEP, PAUSE, STOP or RESET,
        /// and the timer is not started.
        /// </summary>
        public static Timer Create(float p_duration, int p_repeat, TimerEventHandler p_callback)
        {
            Timer t = Create(p_duration, p_repeat);
                  t.AddListener(TimerEventType.COMPLETE, p_callback);
                  t.AddListener(TimerEventType.START, p_callback);
                  t.AddListener(TimerEventType.UPDATE, p_callback);
    
            return t;
        }    

        /// <summary>
        /// One-cycle timer, started at once, that sets the field or property through Reflection on
        /// COMPLETE.
        /// </summary>
        public static Timer TimedAttrib(float p_duration, object p_target, string p_property, object p_value)
        {
            Timer t = new Timer(p_duration);
                  t.AddListener(TimerEventType.COMPLETE, delegate (TimerEvent ev) {  
                       Reflection.SetValue(p_target, p_property, p_value);
                  });
                  t.Start();

            return t;
        }

        /// <summary>
        /// Casting the Type to object makes Reflection treat it as the target type, so this sets a
        /// static member.
        /// </summary>
        public static Timer TimedAttrib(float p_duration, Type p_target, string p_property, object p_value)
        {
            Timer t = new Timer(p_duration);
                  t.AddListener(TimerEventType.COMPLETE, delegate (TimerEvent ev) {  
                       Reflection.SetValue((object) p_target, p_property, p_value);
                  });
                  t.Start();

            return t;
        }

        /// <summary>
        /// Invokes the named method through Reflection when the one cycle completes.
        /// </summary>
        public static Timer TimedFunction(float p_duration, object p_target, string p_function, params object[] p_args)
        {
            Timer t = new Timer(p_duration);
                  t.AddListener(TimerEventType.COMPLETE, delegate (TimerEvent ev) {  
                       Reflection.Invoke(p_target, p_function, p_args);
                  });
                  t.Start();

            return t;
        }

        public static Timer TimedFunction(float p_duration, Type p_target, string p_function, params object[] p_args)
        {
            Timer t = new Timer(p_duration);
                  t.AddListener(TimerEventType.COMPLETE, delegate (TimerEvent ev) {  
                       Reflection.Invoke((object) p_target, p_function, p_args);
                  });
                  t.Start();

            return t;
        }

        public static Timer TimedFunction<T>(float p_duration, Action<T> p_callback, T p_argument)
        {
            Timer t = new Timer(p_duration);
                  t.AddListener(TimerEventType.COMPLETE, delegate (TimerEvent ev) {  
                       p_callback(p_argument);
                  });
                  t.Start();

            return t;
        }

        public static Timer TimedFunction(float p_duration, EmptyHandler p_callback)
        {
            Timer t = new Timer(p_duration);
                  t.AddListener(TimerEventType.COMPLETE, delegate (TimerEvent ev) {  
                       p_callback();
                  });
                  t.Start();

            return t;
        }
    }
}
