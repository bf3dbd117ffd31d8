/*
 * An empty MonoBehaviour subclass whose constructor adds nothing to the base.
 */
using UnityEngine;

namespace com.branevia.display
{
    public class MonoComponent : MonoBehaviour
    {
        public MonoComponent()
        {
            
        }
    }
}
