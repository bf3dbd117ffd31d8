using UnityEngine;

public class Rotator : MonoBehaviour {
	
	Transform target;
	public Vector3 axis;
	public float speed;
	// Use this for initialization
	void Start () {
		target = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Degrees per second about the local axis, scaled by speed.
		target.Rotate(axis*speed*Time.deltaTime);
	}
}
