/*
 * Times two callbacks against each other over 100 rounds and returns a text report with each one's
 * average milliseconds per round, which one ran faster, and by what factor. Each round runs both
 * callbacks p_steps/2 times, and the order swaps on alternate rounds so neither always goes first.
 */
using System;
using UnityEngine;

namespace com.branevia.system
{
	public class Benchmark
	{
        /// <summary>
        /// DateTime ticks are 100 ns, so dividing a difference by 10000 gives milliseconds.
        /// </summary>
        public static long ticks { get { return DateTime.Now.Ticks; } }
        public static string Compare(int p_steps, string p_test0, EmptyHandler p_callback0, string p_test1, EmptyHandler p_callback1)
        {
            float result0 = 0f;
            float result1 = 0f;
            float delta   = 0;
            long  start   = 0;
            int times     = 100;

            for(int i = 0; i < times; i++)
            {
                 if((i&0x1) == 0)
                 {
                        start = ticks;
                        // Integer division: p_steps 5 runs each callback twice per round.
                        for(int j = 0; j < (p_steps/2); j++)
                            p_callback0();

                        delta = ((ticks - start) / 10000f);
                        // A negative interval, as when the system clock moves back, counts as
                        // zero.
                        result0 += delta < 0 ? 0 : delta;

                        start = ticks;
                        for(int j = 0; j < (p_steps/2); j++)
                            p_callback1();

                        delta = ((ticks - start) / 10000f);
                        result1 += delta < 0 ? 0 : delta;  
                 } 
                 else
                 {        
                        start = ticks;
                        for(int j = 0; j < (p_steps/2); j++)
                            p_callback1();

                        delta = ((ticks - start) / 10000f);
                        result1 += delta < 0 ? 0 : delta;

                        start = ticks;
                        for(int j = 0; j < (p_steps/2); j++)
                            p_callback0();

                        delta = ((ticks - start) / 10000f);
                        result0 += delta < 0 ? 0 : delta;  
                 }                
            }

            result0 /= times;
            result1 /= times;

            // True only when both averages are exactly equal.
            if(Mathf.Abs(result1-result0) <= 0)
                 return "Benchmark " + p_steps + " steps> [" + p_test0 + " @ " + result0 + "ms] [" + p_test1 + " @ " + result1 + "ms] Tests runs at similar speed.";

            // Slower over faster: averages of 2 ms and 3 ms give 1.5.
            float factor = (result0 < result1 ? result1/result0 : result0/result1);
            string faster = (result0 < result1 ? p_test0 : p_test1);
            string slower = (result0 < result1 ? p_test1 : p_test0);
            string txt = "[" + faster + "] is " + factor + "x faster than [" + slower + "]";

            return "Benchmark @ " + p_steps + " steps> [" + p_test0 + ": " + result0 + " ms] [" + p_test1 + ": " + result1 + " ms] " + txt;
        }
	}
}
