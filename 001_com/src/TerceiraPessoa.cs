using UnityEngine; 
using System; 

/// <summary>
/// Follows the target from behind with damped yaw and height, easing the field of view toward 50
/// plus 3 per unit of currentSpeed.
/// </summary>
public class TerceiraPessoa : MonoBehaviour { 

    public Transform target; 
	public Car car;
	public Camera thirdPersonCam;
    public float distance = 10.0f; 
    public float height = 5.0f; 
    public float heightDamping = 2.0f; 
    public float rotationDamping = 3.0f; 


	private void LateUpdate () {
		// Early out if we don't have a target
		if (!target)
			return;
			
		// Calculate the current rotation angles
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		// Lerp by rate × deltaTime closes a share of the gap each frame: rotationDamping 3 at 60
		// fps covers 5 %.
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
	
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
	
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		// Uses the damped yaw, so the camera swings behind after a turn rather than at once.
		transform.position -= currentRotation * Vector3.forward * distance;
	
		// Set the height of the camera
		transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);
	
		// Widen the field of view with speed, then look at the target
		
		thirdPersonCam.fieldOfView = Mathf.Lerp(thirdPersonCam.fieldOfView,50+ car.currentSpeed*3,Time.deltaTime*2);
		
		transform.LookAt (target);
	}
}
