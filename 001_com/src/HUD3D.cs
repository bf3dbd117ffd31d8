/*
 * Each frame, places this object at (x, y) in local space for the camera and can rescale it by the
 * camera's pixel height.
 */
using UnityEngine;

public class HUD3D : MonoBehaviour 
{	
	private Transform thisTransform;
	public float x;
	public float y;
	public RelativePos relativePos;
	public Camera cam;
	public bool keepScale;
	
	private Vector3 initialScale;
	void Start()
	{
		thisTransform = transform;
		initialScale = thisTransform.localScale;
	}
	
	void Update()
	{
		if (keepScale)
			thisTransform.localScale = initialScale * (900f / cam.pixelHeight);
	
		switch (relativePos)
		{
			case RelativePos.SIDES:
			{
				// x is scaled by aspect: at 16:9, x = 0.5 becomes about 0.89.
				thisTransform.localPosition = new Vector3(x * cam.aspect, y, thisTransform.localPosition.z);
				break;
			}
			case RelativePos.CENTER:
			{
				thisTransform.localPosition = new Vector3(x, y, thisTransform.localPosition.z);
				break;
			}
		}
	}

}
