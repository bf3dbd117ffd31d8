/*
 * Event for GUI display objects that carries the object it started at, the object now handling it,
 * and a stopPropagation flag that starts false.
 */
using com.branevia.gui;

namespace com.branevia.events
{
    public class GUIBaseEvent : BaseEvent
    {
        public GUIDisplayObject target;
        public GUIDisplayObject currentTarget;
        public bool stopPropagation;

        public GUIBaseEvent(int p_type, params object[] p_args) : base(p_type, p_args)
        {
            stopPropagation = false;
        }
    }
}
