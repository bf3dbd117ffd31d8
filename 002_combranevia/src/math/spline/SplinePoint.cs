/*
 * Generic value types for spline data: a point paired with its derivative, and a segment holding
 * its two ends. Spline has no members.
 */
using UnityEngine;
using com.branevia.math.algebra;

namespace com.branevia.math.spline 
{
    public struct SplinePoint<T> 
    {
        public T point;
        public T derivative;

        public SplinePoint(T p_point, T p_derivative) 
        {
            point = p_point;
            derivative = p_derivative;
        }

        public SplinePoint(T p_point) 
        {
            point = p_point;
            derivative = default(T);
        }

		/// <summary>
		/// All fields are default(T); as a non-readonly static field it can be reassigned.
		/// </summary>
		public static SplinePoint<T> zero = new SplinePoint<T>();
    }

    public struct SplineSegment<T>
    {
        public T start;
        public T end;

        public SplineSegment(T p_start, T p_end)
        {
            start = p_start;
            end   = p_end;
        }
    }

    class Spline {
	    
    }
}
