/*
 * Holds the points of a closed path as a list. Through AddPoint it keeps the length of every edge,
 * including the one from the last point back to the first, and their total. ProjectionRatio uses
 * those cached lengths to turn the nearest spot on the path into a 0..1 fraction of the path
 * length, and leaves that spot in projectedPoint. The base Sample interpolates linearly between
 * neighbouring Vector3 points and gives zero for other T. The geometry methods cast T to Vector3
 * through object; only Sample and NearestSegment check T first.
 */
using com.branevia.math;
using com.branevia.system.collections.generic;
using System.Collections.Generic;
using UnityEngine;

namespace com.branevia.math.spline
{
	public class Spline<T>:XList<T>
	{
        /// <summary>
        /// Total of vSizes, rebuilt by AddPoint. It stays 0 until the first AddPoint.
        /// </summary>
        public float lenght;

        /// <summary>
        /// vSizes[i] is the edge from point i to point i + 1. The last entry is the closing edge
        /// back to point 0, so after AddPoint its count equals Count.
        /// </summary>
        public List<float> vSizes = new List<float>();

        /// <summary>
        /// Set by each ProjectionRatio call.
        /// </summary>
        public Vector3 projectedPoint;

        public Spline(int p_count):base(p_count)
		{}

        public T Pop()
        {
            // Throws on an empty list. vSizes and lenght are not updated.
            T point = this[this.Count - 1];
            RemoveAt(this.Count - 1);
            return point;
        }

        public virtual SplinePoint<T> Sample(float p_ratio)
        {
            switch (typeof(T).Name)
            {
                case "Vector3":
                    return (SplinePoint<T>)(object)Spline<Vector3>.Sample((Spline<Vector3>)(object)this, p_ratio);
            }
            return SplinePoint<T>.zero;
        }

        public virtual void Normalize()
        { }

        /// <summary>
        /// The generic static fallback returns zero for any key type.
        /// </summary>
        public static SplinePoint<T> Sample(Spline<T> p_spline, float p_ratio)
        {
            
            return SplinePoint<T>.zero;
        }

        public static SplinePoint<Vector3> Sample(Spline<Vector3> p_spline, float p_ratio)
        {
            float period;
            int size = p_spline.Count;
            // Example: four points and a ratio of 0.5 give npos 1.5, a blend of points 1 and 2 at
            // 0.5.
            float npos = (size - 1) * p_ratio;
            period = npos - (int)npos;
            int start = (int)npos;
            int end = (int)(npos + 1);
            Vector3 vs = p_spline[start];
            Vector3 ve = p_spline[end];

            SplinePoint<Vector3> sp = SplinePoint<Vector3>.zero;           
            sp.point = XMath.Lerp(vs, ve, period);
            // The derivative is the whole edge vector, the same everywhere along the segment.
            sp.derivative = ve - vs;
            return sp;
        }

        public float ProjectionRatio(Vector3 p_point)
        {
            float mindist = float.PositiveInfinity;
            Vector3 sp = Vector3.zero, ep = Vector3.zero;

            int nearestSeg = 0;

            // Edge i - 1 runs from point i - 1 to point i. Only a strictly smaller distance wins,
            // so on ties the earlier edge is kept.
            for(int i=1; i<=Count; i++)
            {
                float d;
                // After the edges between neighbours, the closing edge (last point back to point 0)
                // is measured too.
                if(i!=Count){                  
                    d = XMath.PointSegmentDistance(p_point, (Vector3)(object)this[i - 1], (Vector3)(object)this[i]);                   
                }
                else{
                    d = XMath.PointSegmentDistance(p_point, (Vector3)(object)this[i - 1], (Vector3)(object)this[0]);
                }
                if (d < mindist)
                {
                    mindist = d;
                    if (i != Count)
                    {
                        sp = (Vector3)(object)this[i - 1];
                        ep = (Vector3)(object)this[i];
                        nearestSeg = i - 1;
                    }
                    else
                    {
                        sp = (Vector3)(object)this[i - 1];
                        ep = (Vector3)(object)this[0];
                        nearestSeg = i - 1;
                    }
                }
            }
            
            Vector3 seg_dir = (ep - sp);
            Vector3 pDir = (p_point - sp);
            float segLength = seg_dir.magnitude;
            // Scalar projection of the point onto the segment, as a fraction of the segment's
            // length. It can fall outside 0..1; a segment of no length gives its start.
            float nRatio = segLength > 0f ? Vector3.Dot(pDir, seg_dir) / (segLength * segLength) : 0f;

            
            // projectedPoint uses the unclamped fraction, so it can lie on the edge's extension.
            projectedPoint = sp + (ep - sp) * nRatio;

            float distance = 0f;
            // The closing edge is the last vSizes entry, so the distance before it is lenght minus
            // that entry. Example: edges 2, 3 and 5 (lenght 10), with the nearest edge 1 at
            // fraction 0.5, give 2 + 1.5 = 3.5, a ratio of 0.35.
            if(nearestSeg == Count-1){
                distance = lenght - vSizes[vSizes.Count - 1] + (nRatio * segLength);
            }
            else if (nearestSeg == 0)
            {
                distance = (nRatio * segLength);
            }
            else
            {               
                for (int i = 0; i < nearestSeg; i++)
                {
                    distance += vSizes[i]; 
                 }
                distance += (nRatio * segLength);
            }

            // lenght must be positive, as AddPoint sets it once two separate points exist. The
            // clamp keeps the result in 0..1 when the fraction overshoots an edge.
            nRatio = distance / lenght;
            nRatio = Mathf.Clamp(nRatio,0f, 1f);
            return nRatio;
        }

        /// <summary>
        /// Wraps an index by one Count in either direction, which covers indexes from -Count to 2 *
        /// Count - 1.
        /// </summary>
        private int Limit(int i)
        {           
            int l = i;
            if (l >= Count)
            {
                l -= Count;
            }
            if (l < 0)
            {
                l += Count;
            }
            return l;
        }

        /// <summary>
        /// Searches only the three edges that end at points p_nearestSeg - 1, p_nearestSeg and
        /// p_nearestSeg + 1, wrapping around the closed path. Example: with five points and
        /// p_nearestSeg 0, it tests edges 3, 4 and 0. The chosen edge index is not returned.
        /// </summary>
        public float ProjectionRatio(Vector3 p_point, int p_nearestSeg)
        {
            float mindist = float.PositiveInfinity;
            Vector3 sp = Vector3.zero, ep = Vector3.zero;
            int nearestSeg = p_nearestSeg;

            for (int i = (p_nearestSeg - 1); i < (p_nearestSeg + 2); i++)
            {
                float d = XMath.PointSegmentDistance(p_point, (Vector3)(object)this[Limit(i - 1)], (Vector3)(object)this[Limit(i)]);
                if (d < mindist)
                {
                    mindist = d;
                    sp = (Vector3)(object)this[Limit(i - 1)];
                    ep = (Vector3)(object)this[Limit(i)];
                    nearestSeg = Limit(i - 1);
                }
            }

            Vector3 seg_dir = (ep - sp);
            Vector3 pDir = (p_point - sp);
            float segLength = seg_dir.magnitude;
            float nRatio = segLength > 0f ? Vector3.Dot(pDir, seg_dir) / (segLength * segLength) : 0f;


            projectedPoint = sp + (ep - sp) * nRatio;

            float distance = 0f;
            if (nearestSeg == Count - 1)
            {
                distance = lenght - vSizes[vSizes.Count - 1] + (nRatio * segLength);
            }
            else if (nearestSeg == 0)
            {
                distance = (nRatio * segLength);
            }
            else
            {
                for (int i = 0; i < nearestSeg; i++)
                {
                    distance += vSizes[i];
                }
                distance += (nRatio * segLength);
            }

            nRatio = distance / lenght;
            nRatio = Mathf.Clamp(nRatio, 0f, 1f);
            return nRatio;
        }

        /// <summary>
        /// Checks only edges between consecutive points, not the closing edge, and returns the
        /// first nearest one. With fewer than two points both ends stay at zero. Other T give the
        /// default value.
        /// </summary>
        public SplineSegment<T> NearestSegment(T p_point)
        {
            switch (typeof(T).Name)
            {
                case "Vector3":
                    SplineSegment<Vector3> sg = new SplineSegment<Vector3>(Vector3.zero,Vector3.zero);
                    float mindist = float.PositiveInfinity;

                    for(int i=1; i<Count; i++)
                    {
                        float d = XMath.PointSegmentDistance((Vector3)(object)p_point, (Vector3)(object)this[i - 1], (Vector3)(object)this[i]);
                        if (d < mindist)
                        {
                            mindist = d;
                            sg.start = (Vector3)(object)this[i-1];
                            sg.end = (Vector3)(object)this[i];                            
                        }
                    }
                    return (SplineSegment<T>)(object)sg;
                default:
                    return default(SplineSegment<T>);
            }
        }

        /// <summary>
        /// Remeasures every edge and the total on each call, so adding n points one by one costs
        /// work proportional to n squared. Points added through inherited List methods are not
        /// measured until the next AddPoint.
        /// </summary>
        public void AddPoint(T p_element)
        {
            Add(p_element);
            lenght = 0;
            vSizes.Clear();
            for (int i = 1; i <= this.Count; i++)
            {
                float dist;
                if(i!=Count){
                    dist = XMath.XZDistance((Vector3)(object)this[i-1], (Vector3)(object)this[i]);
                }
                else{
                    // Closing edge back to point 0. With a single point it has zero length.
                    dist = XMath.XZDistance((Vector3)(object)this[i-1], (Vector3)(object)this[0]);
                }
                                
                vSizes.Add(dist);
                lenght += dist;
            }
        }        
        
	}
}
