/*
 * Holds one cross-section of a ribbon trail: a pivot, a normal, a travel direction and a
 * half-width, from which it derives the two edge points point0 and point1. Setting width, pivot,
 * normal or direction recomputes the edges at once. Points form a singly linked chain through
 * next. Each frame Update ages the point for duration seconds, then over fade seconds pulls the
 * next point's pivot and normal onto its own, and returns false once that collapse is complete.
 */
using System;
using UnityEngine;

namespace com.branevia.mesh
{
    public class TrailPoint
    {
        #region Attributes

        public float duration;
        public float fade;
        public float life;
        public Vector3 point0;
        public Vector3 point1;
        public TrailPoint next;
        
        protected float iniWidth;

        private Vector3 dir;
        private float w;
        private Vector3 n;
        private Vector3 p;
        private Vector3 iniPivot;
        private float iniFade; //used to compute onece the fading rate
        #endregion

        #region Constructors
        public TrailPoint()
        {
            
        }
        #endregion

        #region general Methods
        /// <summary>
        /// Values go straight into the backing fields, so point0 and point1 keep their old values
        /// until a setter runs. The starting pivot and fade are kept for Update.
        /// </summary>
        public void initialize(float p_width, Vector3 p_pivot, Vector3 p_normal, float p_duration, float p_fade)
        {
            p = p_pivot;
            n = p_normal;
            w = iniWidth = p_width;
            dir = Vector3.zero;
            duration = p_duration;
            fade = iniFade = p_fade;
            iniPivot = p_pivot;
        }
        #endregion

        #region setters
        public float width
        {
            set
            {
                w = value;
                Recalculate();
            }
            get
            {
                return w;
            }
        }

        public Vector3 pivot
        {
            set
            {
                p = value;
                Recalculate();
            }
            get
            {
                return p;
            }
        }

        public Vector3 normal
        {
            set
            {
                n = Vector3.Normalize(value);
                Recalculate();
            }
            get
            {
                return n;
            }
        }

        public Vector3 direction
        {
            set
            {
                dir = value;
                Recalculate();
            }
            get
            {
                return dir;
            }
        }
        #endregion

        #region private Methods

        /// <summary>
        /// The edges sit at pivot plus and minus w along the unit vector perpendicular to both
        /// direction and normal, so the ribbon is 2w wide. A zero direction, or one parallel to the
        /// normal, gives a zero cross product, and both edges then fall on the pivot.
        /// </summary>
        private void Recalculate()
        {
            Vector3 side = Vector3.Normalize(Vector3.Cross(dir, n)) * w;
            point0 = pivot + side;
            point1 = pivot - side;
        }
        #endregion

        #region Update Method

        float phase = 0;
        public bool Update(float p_deltatime, bool p_move)
        {
            if(p_move)
            {
                pivot = iniPivot + (Vector3.forward * Mathf.Sin(phase) * 0.3f );
                phase += Time.deltaTime;
            }
            if(life < duration)
            {
                life += p_deltatime;
                return true;
            }
            else
            {
                life = duration;
                if(fade > 0)
                {
                    fade -= p_deltatime;
                    // rt rises from 0 to 1 as fade runs down: with iniFade 2 and fade 1.5, rt is
                    // 0.25, so the next pivot moves a quarter of the way to this one. next must be
                    // set by this stage.
                    float rt = 1.0f - (iniFade <= 0 ? 0 : (fade / iniFade));
                    next.direction = this.pivot - next.pivot;
                    next.normal = normal * rt + next.normal * (1.0f - rt);
                    next.pivot = this.pivot * rt + next.pivot * (1.0f - rt);
                    return true;
                }
                else
                {
                    fade = 0;
                    next.pivot = this.pivot;
                    return false;
                }
            }
        }
        #endregion
    }
}
