using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using com.branevia.animation;

namespace com.branevia.mesh
{
    /// <summary>
    /// Tyre-mark trail: while emit is set it lays a TrailPoint at its transform each time the
    /// transform has moved minDistance, so the points stay behind it; each point lives, fades and
    /// expires as TrailPoint says.
    /// </summary>
    public class Trail : MonoBehaviour
    {
        public bool emit;
        public float width = 0.15f;
        public float duration = 1f;
        public float fade = 0.5f;
        public float minDistance = 0.2f;

        /// <summary>
        /// Oldest first. Each point's next is the one laid after it; the newest is its own next.
        /// </summary>
        public List<TrailPoint> points = new List<TrailPoint>();

        public Trail()
        {
        }

        void Update()
        {
            for (int i = 0; i < points.Count; i++)
            {
                if (!points[i].Update(Time.deltaTime, false))
                {
                    points.RemoveAt(i);
                    i--;
                }
            }
            if (!emit)
                return;

            Vector3 position = transform.position;
            TrailPoint last = points.Count > 0 ? points[points.Count - 1] : null;
            if (last != null && (position - last.pivot).sqrMagnitude < minDistance * minDistance)
                return;

            TrailPoint point = new TrailPoint();
            point.initialize(width, position, transform.up, duration, fade);
            point.next = point;
            if (last != null)
            {
                last.next = point;
                point.direction = position - last.pivot;
            }
            points.Add(point);
        }
    }
}
