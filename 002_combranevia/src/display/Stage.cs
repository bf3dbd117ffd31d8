/*
 * Declares Stage as an empty Unity MonoBehaviour with no members.
 */
using UnityEngine;

namespace com.branevia.display
{
	public class Stage : MonoBehaviour
    {
	}
}
