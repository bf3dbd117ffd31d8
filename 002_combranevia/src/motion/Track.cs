/*
 * Builds a Catmull-Rom curve through the positions of its child transforms, in child order, and
 * each frame while active places every registered target on it. A target's place along the curve
 * comes from projecting it onto the straight chord between the first and last child, not onto the
 * curve itself. The resulting ratio, the sampled point and the curve are handed to the target's
 * PlaceOnCurve. Child positions are read once in Start, so moving children afterwards does not
 * reshape the curve at runtime.
 */
using UnityEngine;
using System;
using com.branevia.manager;
using com.branevia.system.collections.generic;
using com.branevia.math.spline;

namespace com.branevia.motion
{
	public class Track : MonoBehaviour
	{
        #region Attributes

        public bool active;
        /// <summary>
        /// Capacity passed to the targets list when Start creates it.
        /// </summary>
        public int maxTargets;

        public XList<ITrackeable> targets;

        protected CatmullRom<Vector3> curve;
        protected SplinePoint<Vector3> splinePoint;
        protected float ratio;

        protected Transform[] nodes;
        protected Transform transform;

        #endregion

        #region MonoBehaviour Methods

        public void Start()
        {
            transform = base.transform;
            nodes = new Transform[transform.childCount];
            targets = new XList<ITrackeable>(maxTargets);

            curve = new CatmullRom<Vector3>(nodes.Length);

            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = transform.GetChild(i);
                curve.Add(nodes[i].position);
            }
        }

        public void Update()
        {
            if (active == true)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    ITrackeable t = targets[i];

                    // Projects the target onto the straight line from the first node to the last
                    // node, then turns the distance from that projection to the last node, negative
                    // past it, into a 0..1 ratio. Targets past either end give a ratio outside 0..1.
                    Vector3 reference = (t.reference.position - nodes[0].position);
                    Vector3 axis = Vector3.Normalize(nodes[nodes.Length - 1].position - nodes[0].position);
                    float fsizeV = Vector3.Dot(reference, axis);
                    Vector3 pontoTm = nodes[0].position + fsizeV * axis;
                    float dTm = Vector3.Dot(nodes[nodes.Length - 1].position - pontoTm, axis);
                    // Example: with the first node at (0,0,0), the last at (10,0,0) and the target
                    // at (4,2,0), fsizeV is 4, pontoTm is (4,0,0) and dTm is 6, so ratio is 1 -
                    // 6/10 = 0.4.
                    ratio = 1.0f - (dTm / Vector3.Distance(nodes[0].position, nodes[nodes.Length - 1].position));
                    SplinePoint<Vector3> sp = curve.Sample(ratio);

                    t.PlaceOnCurve(sp.point, ratio, curve);
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            // The curve is rebuilt on every gizmo draw so the path shows in the editor before
            // Start runs. Each of the 300 samples then draws a tangent tick of length 0.5.
            curve = new CatmullRom<Vector3>(maxTargets);

            transform = base.transform;
            nodes = new Transform[transform.childCount];

            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = transform.GetChild(i);
                curve.Add(nodes[i].position);
            }

            for (float i = 0; i < 300; i++)
            {
                float rc = i / 300.0f;
                SplinePoint<Vector3> sp = curve.Sample(rc);

                Gizmos.DrawLine(sp.point, sp.point + (Vector3.Normalize(sp.derivative) * 0.5f));
            }
        }
        #endregion

    }
}
