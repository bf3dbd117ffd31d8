/*
 * Casts a ray from the sensor along the world direction dir. On a miss it reports distance 1000,
 * so callers can compare distances without checking for a hit. The overload without a parameter
 * uses the inspector range.
 */
using UnityEngine;

public class RaySensor : MonoBehaviour {
	public LayerMask layerMask;
	public Vector3 dir;
	public float range;
	public Transform car;
	RaycastHit _hit;

	void Start () {
		_hit = new RaycastHit();
	}

	public RaycastHit GetHit(float range2){
		if(!Physics.Raycast(transform.position, dir, out _hit, range2, (int)layerMask))
			_hit.distance = 1000f;
		return _hit;
	}

	public RaycastHit GetHit(){
		if(!Physics.Raycast(transform.position, dir, out _hit, range, (int)layerMask))
			_hit.distance = 1000f;
		return _hit;
	}
}
