/*
 * Turns the static target rather than this object's own view while Asset3D.isVisible. Dragging
 * with Asset3D.isPress sets yaw and pitch from the mouse; otherwise yaw drifts at 10 degrees per
 * second. In both cases the rotation eases toward its goal by Lerp.
 */
using UnityEngine;
using com.branevia.system;

class RotateObject : MonoBehaviour 
{
	public static Transform target;
	public float xSpeed = 20f;
	public float ySpeed = 15f;
	
	public float yMinLimit = 0f;
	public float yMaxLimit = 80f;
	
	private   float x;
	private   float y;

	private Quaternion initialRotation;
	private float initialX, initialY;
	
	public void Start() 
	{
	}

	public void LateUpdate () 
	{
		if (target) 
		{
			if(Asset3D.isVisible == true) 
			{
				if (Asset3D.isPress) 
				{
					x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
					y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

					y = ClampAngle(y, yMinLimit, yMaxLimit);
					Quaternion rotation = Quaternion.Euler(y, -x, 0);
					
					// A Lerp factor of Time.deltaTime*10 covers about a sixth of the remaining
					// turn per frame at 60 fps.
					target.transform.rotation = Quaternion.Lerp(target.transform.rotation, rotation, Time.deltaTime*10);
				}
				else
				{
					x += 10f * Time.deltaTime;
					target.transform.rotation = Quaternion.Lerp(target.transform.rotation, Quaternion.Euler(y, -x, 0), Time.deltaTime*10);
				}
			}
			else
			{
				transform.rotation = initialRotation;
				x = initialX;
				y = initialY;
			}
		}
	}

	public static float ClampAngle(float angle, float min, float max) 
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp(angle, min, max);
	}
}
