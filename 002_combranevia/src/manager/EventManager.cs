/*
 * Routes global events by context string through one static table that maps each context to a
 * combined GlobalEventHandler delegate. Listeners are added and removed per context. Dispatch
 * calls the context's delegate with the context, the event name and the arguments. TimedEvent runs
 * the same Dispatch later, when a Timer completes. Because the table is static, every caller
 * shares it until Clear or ClearAll empties it.
 */
using System.Collections.Generic;
using UnityEngine;

using com.branevia.system;
using com.branevia.system.collections.generic;

namespace com.branevia.manager
{
	public class EventManager
	{
        private static Dictionary<string, GlobalEventHandler> table = new Dictionary<string, GlobalEventHandler>(100);

        public static void AddListener(GlobalEventHandler p_callback, string p_context)
        {
            if (!table.ContainsKey(p_context))
            {
                table.Add(p_context, p_callback);
                return;
            }
            // The += combines delegates, so a callback added twice runs twice.
            table[p_context] += p_callback;

        }

        public static void RemoveListener(GlobalEventHandler p_callback, string p_context)
        {
            if (!table.ContainsKey(p_context))
            {
                return;
            }
            // Removing the last callback leaves the key mapped to null, which Dispatch checks for.
            table[p_context] -= p_callback;
            
        }

        public static void Clear(string p_context)
        {
            if (!table.ContainsKey(p_context))
            {
                return;
            }

            // The key stays, with a null value. A later AddListener combines onto null, which
            // starts the list afresh.
            table[p_context] = null;
        }

        public static void ClearAll()
        {
            if (table == null)
            {
                return;
            }
            table.Clear();
        }

        public static void Dispatch(string p_context, string p_event, params object[] p_args)
        {
            
            if (!table.ContainsKey(p_context) || table[p_context] == null)
            {
                return;
            }
         
            // Every callback for the context gets the same arguments array.
            table[p_context](p_context,p_event,p_args);
        }


        public static Timer TimedEvent(float p_time, string p_context, string p_event, params object[] p_args)
        {
            Timer t = new Timer(p_time);

           // The lambda captures the context, event name and arguments, so the delayed dispatch
           // uses the values passed here.
           t.AddListener(com.branevia.events.TimerEventType.COMPLETE, (com.branevia.events.TimerEvent ev) =>
                {
                    Dispatch(p_context, p_event, p_args);
                });

           t.Start();

            // Returning the timer lets the caller keep hold of it or control it.
            return t;
        }

	}
}
