using System.Runtime.CompilerServices;
using UnityEngine;
using com.branevia.animation;

namespace com.branevia.mesh
{
    /// <summary>
    /// Empty MonoBehaviour with no behaviour of its own.
    /// </summary>
    public class Trail : MonoBehaviour
    {
        public Trail()
        {
        }
    }
}
