/*
 * Oscillates an object's scale between its original size and that size multiplied componentwise by
 * finalScale. With normalScale (2,2,2), finalScale (1.5,1,1) and scale 0.5, the result is
 * (2.5,2,2).
 */
using UnityEngine;

public class Pulse : MonoBehaviour {

	float minScale;
	float maxScale;
	public float speed;
	bool growinng;
	public Vector3 finalScale;
	float scale;
	Vector3 normalScale;
	Transform thisTransform;
	void Start () {
		thisTransform = transform;
		normalScale = transform.localScale;
		minScale = 0;
		maxScale = 1;
	}
	
	void Update () {
		if(growinng)
			scale+=speed*Time.deltaTime;
		else
			scale-=speed*Time.deltaTime;
		
		if(scale < minScale)
			growinng= true;
		else if(scale>maxScale)
			growinng= false;
		
		thisTransform.localScale = Vector3.Lerp(normalScale, new Vector3(normalScale.x*finalScale.x, normalScale.y*finalScale.y, normalScale.z*finalScale.z), scale);
	}
}
