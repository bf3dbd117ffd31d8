/*
 * Evaluates a Catmull-Rom curve through a list of keys and returns both the point and its
 * derivative at a ratio from 0 to 1. The instance Sample picks a typed static Sample by the
 * runtime name of T, casting itself through object. Color and Quaternion keys are first copied
 * into a Vector4 spline. Every static overload works the same way: the ratio selects a segment
 * between two keys, the neighbours on either side are clamped at the ends, and the cubic is
 * evaluated at the fraction within that segment. Project finds the nearest spot on the key
 * polyline and samples there.
 */
using System;

using UnityEngine;

namespace com.branevia.math.spline
{
    public class CatmullRom<T> : Spline<T>
    {
        public CatmullRom(int p_count) : base(p_count)
        {
            
        }

        public override SplinePoint<T> Sample(float p_ratio)
        {
            // Matches on the simple type name; "Single" is float's runtime name. Any name not
            // listed, XColor included, falls to the default and gives SplinePoint<T>.zero.
            switch(typeof(T).Name)
            {
                case "Single":
                    return (SplinePoint<T>)(object)Sample((Spline<float>)(object)this, p_ratio);
                case "Vector2":
                    return (SplinePoint<T>)(object)Sample((Spline<Vector2>)(object)this, p_ratio);
                case "Vector3":
                    return (SplinePoint<T>)(object)Sample((Spline<Vector3>)(object)this, p_ratio);
                case "Vector4":
                    return (SplinePoint<T>)(object)Sample((Spline<Vector4>)(object)this, p_ratio);
                case "Color":
                    // Color and Quaternion keys are sampled as Vector4 keys; a rotation is
                    // normalized back to a unit quaternion.
                    SplinePoint<Vector4> c = Sample(ToVector4(delegate(T k) { return (Color)(object)k; }), p_ratio);
                    // Vector4 converts back to Color implicitly, for both the point and the
                    // derivative.
                    return (SplinePoint<T>)(object)new SplinePoint<Color>(c.point, c.derivative);
                case "Quaternion":
                    SplinePoint<Vector4> q = Sample(ToVector4(delegate(T k) { Quaternion r = (Quaternion)(object)k; return new Vector4(r.x, r.y, r.z, r.w); }), p_ratio);
                    // Only the point is normalized. The derivative stays as sampled.
                    Vector4 p = q.point.normalized, d = q.derivative;
                    return (SplinePoint<T>)(object)new SplinePoint<Quaternion>(new Quaternion(p.x, p.y, p.z, p.w), new Quaternion(d.x, d.y, d.z, d.w));
                // Transform keys give positions, a SplinePoint<Vector3>, which only the static
                // Sample(Spline<Transform>, float) below can return.
                default:
                    return SplinePoint<T>.zero;
            }
        }

        public SplinePoint<T> Project(T p_point)
        {
            switch(typeof(T).Name)
            {
                case "Vector3":
                    // ProjectionRatio measures arc length along the key polyline, closing edge
                    // included, and needs the lenght and vSizes that AddPoint fills. That
                    // arc-length fraction is then used directly as the sampling ratio.
                    return Sample(ProjectionRatio((Vector3)(object)p_point));
                default:
                    return SplinePoint<T>.zero;
            }

        }

        /// <summary>
        /// Copies each key through the converter into a new Vector4 spline of the same capacity.
        /// The original keys are not changed.
        /// </summary>
        private Spline<Vector4> ToVector4(Converter<T, Vector4> p_convert)
        {
            Spline<Vector4> keys = new Spline<Vector4>(Count);
            keys.AddRange(ConvertAll(p_convert));
            return keys;
        }

        #region abstract methods requirement

        /// <summary>
        /// Empty: keys are used as given.
        /// </summary>
        public override void Normalize()
        {

        }
        #endregion

        #region static methods
        public static SplinePoint<float> Sample(Spline<float> p_spline, float p_ratio)
        {
            int count = p_spline.Count;

            // Example: five keys and a ratio of 0.6 give 4 * 0.6 = 2.4, so the segment starts at
            // key 2 and factor is 0.4.
            float ratio = (count - 1) * p_ratio;
            float factor = ratio - (int)ratio;

            // index is the integer part of ratio. At ratio 1 it is the last key and factor is 0,
            // so the point equals the last key. An empty list throws at the first key read.
            int index = (int)((count - 1) * p_ratio);

            // k0 and k2 bound the segment. k1 and k3 are the keys before and after it, repeated
            // from the end keys where none exists. With k1, k0, k2, k3 as P0..P3, this is the
            // usual Catmull-Rom form.
            float k0 = p_spline[index];
            float k1 = p_spline[index < 1 ? 0 : index - 1];
            float k2 = p_spline[index < count - 1 ? index + 1 : count - 1];
            float k3 = p_spline[index < count - 2 ? index + 2 : count - 1];

            SplinePoint<float> sp = SplinePoint<float>.zero;

            // At factor 0 the point is k0 and at factor 1 it is k2, so the curve passes through
            // every key.
            sp.point = 0.5f * (2f * k0 + (k2 - k1) * factor + (2f * k1 - 5f * k0 + 4f * k2 - k3) * factor * factor + (-k1 + 3f * (k0 - k2) + k3) * factor * factor * factor);

            // Derivative of the point formula with respect to factor, so it is per segment, not
            // per unit of ratio. Multiplying by count - 1 gives the rate over the whole ratio.
            sp.derivative = 0.5f * (k2 - k1) + factor * ((2f * k1 - 5f * k0 + 4f * k2 - k3) + 1.5f * (-k1 + 3f * (k0 - k2) + k3) * factor);

            return sp;
        }

        /// <summary>
        /// Same scheme as the float overload, applied to Vector2 keys.
        /// </summary>
        public static SplinePoint<Vector2> Sample(Spline<Vector2> p_spline, float p_ratio)
        {
            int count = p_spline.Count;

            float ratio = (count - 1) * p_ratio;
            float factor = ratio - (int)ratio;

            int index = (int)((count - 1) * p_ratio);

            Vector2 k0 = p_spline[index];
            Vector2 k1 = p_spline[index < 1 ? 0 : index - 1];
            Vector2 k2 = p_spline[index < count - 1 ? index + 1 : count - 1];
            Vector2 k3 = p_spline[index < count - 2 ? index + 2 : count - 1];

            SplinePoint<Vector2> sp = SplinePoint<Vector2>.zero;

            sp.point = 0.5f * (2f * k0 + (k2 - k1) * factor + (2f * k1 - 5f * k0 + 4f * k2 - k3) * factor * factor + (-k1 + 3f * (k0 - k2) + k3) * factor * factor * factor);

            sp.derivative = 0.5f * (k2 - k1) + factor * ((2f * k1 - 5f * k0 + 4f * k2 - k3) + 1.5f * (-k1 + 3f * (k0 - k2) + k3) * factor);

            return sp;
        }

        /// <summary>
        /// Same scheme, applied to Vector3 keys.
        /// </summary>
        public static SplinePoint<Vector3> Sample(Spline<Vector3> p_spline, float p_ratio)
        {
            int count = p_spline.Count;

            float ratio = (count - 1) * p_ratio;
            float factor = ratio - (int)ratio;

            int index = (int)((count - 1) * p_ratio);
            
            Vector3 k0 = p_spline[index];
            Vector3 k1 = p_spline[index < 1 ? 0 : index - 1];
            Vector3 k2 = p_spline[index < count - 1 ? index + 1 : count - 1];
            Vector3 k3 = p_spline[index < count - 2 ? index + 2 : count - 1];


            SplinePoint<Vector3> sp = SplinePoint<Vector3>.zero;

            sp.point = 0.5f * (2f * k0 + (k2 - k1) * factor + (2f * k1 - 5f * k0 + 4f * k2 - k3) * factor * factor + (-k1 + 3f * (k0 - k2) + k3) * factor * factor * factor);

            sp.derivative = 0.5f * (k2 - k1) + factor * ((2f * k1 - 5f * k0 + 4f * k2 - k3) + 1.5f * (-k1 + 3f * (k0 - k2) + k3) * factor);

            return sp;
        }

        /// <summary>
        /// Same scheme, applied to Vector4 keys. The Color and Quaternion paths also end here.
        /// </summary>
        public static SplinePoint<Vector4> Sample(Spline<Vector4> p_spline, float p_ratio)
        {
            int count = p_spline.Count;

            float ratio = (count - 1) * p_ratio;
            float factor = ratio - (int)ratio;

            int index = (int)((count - 1) * p_ratio);

            Vector4 k0 = p_spline[index];
            Vector4 k1 = p_spline[index < 1 ? 0 : index - 1];
            Vector4 k2 = p_spline[index < count - 1 ? index + 1 : count - 1];
            Vector4 k3 = p_spline[index < count - 2 ? index + 2 : count - 1];

            SplinePoint<Vector4> sp = SplinePoint<Vector4>.zero;

            sp.point = 0.5f * (2f * k0 + (k2 - k1) * factor + (2f * k1 - 5f * k0 + 4f * k2 - k3) * factor * factor + (-k1 + 3f * (k0 - k2) + k3) * factor * factor * factor);

            sp.derivative = 0.5f * (k2 - k1) + factor * ((2f * k1 - 5f * k0 + 4f * k2 - k3) + 1.5f * (-k1 + 3f * (k0 - k2) + k3) * factor);

            return sp;
        }

        /// <summary>
        /// Uses XColor's operators, which act on all four channels, so alpha follows the same
        /// curve.
        /// </summary>
        public static SplinePoint<XColor> Sample(Spline<XColor> p_spline, float p_ratio)
        {
            int count = p_spline.Count;

            float ratio = (count - 1) * p_ratio;
            float factor = ratio - (int)ratio;

            int index = (int)((count - 1) * p_ratio);

            XColor k0 = p_spline[index];
            XColor k1 = p_spline[index < 1 ? 0 : index - 1];
            XColor k2 = p_spline[index < count - 1 ? index + 1 : count - 1];
            XColor k3 = p_spline[index < count - 2 ? index + 2 : count - 1];


            SplinePoint<XColor> sp = SplinePoint<XColor>.zero;

            sp.point = 0.5f * (2f * k0 + (k2 - k1) * factor + (2f * k1 - 5f * k0 + 4f * k2 - k3) * factor * factor + (-k1 + 3f * (k0 - k2) + k3) * factor * factor * factor);

            sp.derivative = 0.5f * (k2 - k1) + factor * ((2f * k1 - 5f * k0 + 4f * k2 - k3) + 1.5f * (-k1 + 3f * (k0 - k2) + k3) * factor);

            return sp;
        }

        /// <summary>
        /// Transform keys give their position at the time of the call, so moving a Transform
        /// changes later samples.
        /// </summary>
        public static SplinePoint<Vector3> Sample(Spline<Transform> p_spline, float p_ratio)
        {
            int count = p_spline.Count;

            float ratio = (count - 1) * p_ratio;
            float factor = ratio - (int)ratio;

            int index = (int)((count - 1) * p_ratio);
            
            Vector3 k0 = p_spline[index].position;
            Vector3 k1 = p_spline[index < 1 ? 0 : index - 1].position;
            Vector3 k2 = p_spline[index < count - 1 ? index + 1 : count - 1].position;
            Vector3 k3 = p_spline[index < count - 2 ? index + 2 : count - 1].position;


            SplinePoint<Vector3> sp = SplinePoint<Vector3>.zero;

            sp.point = 0.5f * (2f * k0 + (k2 - k1) * factor + (2f * k1 - 5f * k0 + 4f * k2 - k3) * factor * factor + (-k1 + 3f * (k0 - k2) + k3) * factor * factor * factor);

            sp.derivative = 0.5f * (k2 - k1) + factor * ((2f * k1 - 5f * k0 + 4f * k2 - k3) + 1.5f * (-k1 + 3f * (k0 - k2) + k3) * factor);

            return sp;
        }
        #endregion
    }
}
