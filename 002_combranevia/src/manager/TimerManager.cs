/*
 * Keeps a static list of timers and steps every registered timer by Time.deltaTime each time
 * Update is called, dropping any that report completion. Code outside this class has to call
 * Update once per frame. Timers join through Add, which creates the list on first use, and leave
 * through Remove, RemoveAll or completion.
 */
using System.Collections.Generic;
using UnityEngine;
using com.branevia.system;
using com.branevia.system.collections.generic;

namespace com.branevia.manager
{
    public class TimerManager
    {
        private static bool hasInitialized = false;
        private static XList<Timer> timerList = null;
        public static int runningTimers = 0;

        private static void Initialize()
        {
            if (hasInitialized)
                return;

            hasInitialized = true;
            timerList = new XList<Timer>(8000);
        }

        public static void Add(Timer p_timer)
        {
            if (timerList == null)
                Initialize();

            timerList.Add(p_timer);
        }

        public static void Remove(Timer p_timer)
        {
            if (timerList == null)
                return;

            timerList.Remove(p_timer);
        }

        public static void RemoveAll()
        {
            if (timerList == null)
                return;

            timerList.Clear();
        }

        public static void Update()
        {
            if (timerList == null)
                return;

            int total = timerList.Count;

            if (total <= 0)
                return;

            Timer t;
            float dt = Time.deltaTime;
            runningTimers = 0;
            // Iterating a copy lets timer listeners add or remove timers during the pass; timers
            // added now are first stepped on the next call.
            Timer[] timers = timerList.ToArray();

            for (int i = 0; i < total; i++)
            {
                t = timers[i];
                // A timer stopped or removed by a listener earlier in this pass is not stepped.
                if (!timerList.Contains(t))
                    continue;
                t.Update(dt);
                // Counts the timers stepped in this pass, including those that complete in it.
                runningTimers++;
                if (t.isCompleted)
                {
                    Remove(t);
                }
            }
        }
    }
}
