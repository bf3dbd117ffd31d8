/*
 * Tags a waypoint child with the order number that Path uses to sort the track.
 */
using UnityEngine;

public class PathElement : MonoBehaviour
{
	public int number;
}
