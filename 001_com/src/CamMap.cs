/*
 * Each frame, moves this object along one local axis by x scaled to the camera's aspect ratio.
 */
using UnityEngine;

public class CamMap : MonoBehaviour {
	Transform thisTransform;
	public float x, y;
	public RelativePos relativePos;
	public Camera cam;	
	public bool keepScale;
	
	void Start () {
		thisTransform = transform;
	}
	
	void Update () {
		if(cam != null)
		{
			switch (relativePos)
			{
			case RelativePos.SIDES:
				// Example: x = 10 and aspect 1.5 gives z = 10 * (1.0 * 0.9) - 4 = 5.
				thisTransform.localPosition = new Vector3(thisTransform.localPosition.x, y, (x * ((cam.aspect-0.5f)*0.9f)) - 4);
				break;
			case RelativePos.CENTER:
				thisTransform.localPosition = new Vector3(x * (cam.aspect-0.5f), y, thisTransform.localPosition.z);
				break;
			}
		}
	}
}
