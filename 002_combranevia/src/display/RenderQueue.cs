/*
 * Offsets a position into render queue bands: BACKGROUND adds 1000, GEOMETRY 2000, TRANSPARENT
 * 3000, OVERLAY 4000, and BASE returns the position unchanged.
 */
using UnityEngine;

namespace com.branevia.display
{
    public class RenderQueue
    {
        #region Constructor
        public RenderQueue()
        {
            
        }
        #endregion

        #region Static Constants

        public static int BASE(int pos)
        {
            return pos;
        }

        public static int BACKGROUND(int pos)
        {
            return 1000 + pos;
        }

        public static int GEOMETRY(int pos)
        {
            return 2000 + pos;
        }

        public static int TRANSPARENT(int pos)
        {
            // TRANSPARENT(50) gives 3050, while a pos of 1000 or more lands in the next band's
            // range.
            return 3000 + pos;
        }

        public static int OVERLAY(int pos)
        {
            return 4000 + pos;
        }

        #endregion
    }
}
