/*
 * Orbits the camera around target at a fixed distance. Start picks one of two preset poses from
 * Asset3D.isPista and takes the orbit angles from it. While Asset3D.isVisible, dragging
 * (Asset3D.isPress) steers the orbit and otherwise the camera slowly spins. A hidden view sets
 * isFirst, so Start reruns on the next visible frame.
 */
using UnityEngine;
using com.branevia.system;

class CamControl : MonoBehaviour
{
	public Transform target;
	public float distance = 6f;
	public float xSpeed = 30f;
	public float ySpeed = 15f;
	public float yMinLimit = 0f;
	public float yMaxLimit = 80f;
	private   float x;
	private   float y;
	private bool isFirst = false;
	
	public void Start() 
	{
		//Position da camera para corrida e pista 3d
		if(Asset3D.isPista == true)
		{
			transform.localEulerAngles = new Vector3(79.8003f, 159.1011f, -4.82f);
			transform.position = new Vector3(-0.3158489f, 4.920978f, 0.8271719f);
		}
		else
		{
			transform.localEulerAngles = new Vector3(15.1f, 137.2808f, 0f);
			transform.position = new Vector3(-3.274912f, 1.302522f, 3.546602f);
		}
		
		// The preset pose is used only for its angles: yaw becomes x and pitch becomes y, and the
		// position is recomputed below.
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
		
		y = ClampAngle(y, yMinLimit, yMaxLimit);
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		// The camera sits distance units back along the rotated -Z axis; with no rotation and
		// distance 6 it is at target.position + (0, 0, -6).
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
		transform.rotation = rotation;
		transform.position = position;
	}
	
	public void Update () 
	{		
		if(Asset3D.isVisible == false)
		{
			isFirst = true;
		}
	}

	public void LateUpdate () 
	{
		if (target) 
		{
			if(isFirst == true)
			{
				isFirst = false;
				Start();
			}
			
			if (Asset3D.isVisible) 
			{
				if (Asset3D.isPress) 
				{
					x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
					y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

					y = ClampAngle(y, yMinLimit, yMaxLimit);

					Quaternion rotation = Quaternion.Euler(y, x, 0);
					Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

					transform.rotation = rotation;
					transform.position = position;
				}
				else
				{
					// Idle spin: yaw advances 10 degrees per second and pitch is left as it is.
					x += 10f * Time.deltaTime;
					
					Quaternion rotation = Quaternion.Euler(y, x, 0);
					Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
					
					transform.rotation = rotation;
					transform.position = position;
				}				
			}
			else
			{
				isFirst = true;	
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
