/*
 * Keeps one multicast delegate per event type key, built from every callback added under that key,
 * and delivers an event by invoking that delegate with the event object. AddListener combines
 * callbacks into it. RemoveListener strips callbacks and drops the key once none remain, so
 * HasListener is true only while a type still has a callback. The typed Dispatch overload wraps
 * its arguments in a BaseEvent and goes through the BaseEvent overload, which subclasses can
 * override.
 */
using System;
using System.Collections.Generic;

namespace com.branevia.events
{
    /// <summary>
    /// Base component for event handling, managing listening and dispatching
    /// </summary>
    /// <typeparam name="T">Event type</typeparam>
    /// <typeparam name="C">Event handler</typeparam>
    public class EventDispatcher<T,C>
    {
        /// <summary>
        /// One combined delegate per type. The starting capacity of 100 only delays resizing.
        /// </summary>
        private Dictionary<T, Delegate> _eventTable;
        public EventDispatcher()
        {
            _eventTable = new Dictionary<T, Delegate>(100);
        }

        public virtual void AddListener(T p_type, C p_callback)
        {
            if (!_eventTable.ContainsKey(p_type))
            {
                // C must be a delegate type, or this cast through object throws
                // InvalidCastException.
                _eventTable[p_type] = (Delegate)(object)p_callback;
                return;
            }

            // Delegate.Combine appends to the invocation list, so a callback added twice runs
            // twice per dispatch. Both delegates must be of the same delegate type.
            _eventTable[p_type] = Delegate.Combine(_eventTable[p_type], (Delegate)(object)p_callback);
        }
        public virtual void RemoveListener(T p_type, C p_callback)
        {
            // The type must already have listeners, or the indexer throws KeyNotFoundException.
            // RemoveAll removes every copy of the callback, not only the last one.
            Delegate remaining = Delegate.RemoveAll(_eventTable[p_type], (Delegate)(object)p_callback);
            if (remaining == null)
            {
                _eventTable.Remove(p_type);
                return;
            }
            _eventTable[p_type] = remaining;
        }
        public void RemoveAllListeners(T p_type)
        {
            _eventTable.Remove(p_type);
        }
        public virtual void Dispatch(BaseEvent p_event)
        {
            if (_eventTable.ContainsKey((T)(object)p_event.type))
            {
                // DynamicInvoke runs each delegate in the list, in the order added, with the event
                // as the single argument. Each callback's signature must accept that argument.
                _eventTable[(T)(object)p_event.type].DynamicInvoke(p_event);
            }
        }
        public virtual bool HasListener(T p_type)
        {
            return _eventTable.ContainsKey(p_type);
        }
        public virtual void Dispatch(T p_type, params object[] p_args)
        {
            // The boxed T must unbox as int, so T is expected to be int or an int-backed enum.
            Dispatch(new BaseEvent((int)(object)p_type, p_args));
        }
    }    
}
