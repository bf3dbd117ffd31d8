/*
 * Value type grouping a transform, a location, an id, a size and a center point.
 */
using UnityEngine;

public struct PathInfo {
    public Transform transform;
    public float location;
    public int ID;
    public int size;
    public Vector3 centerPoint;
}
