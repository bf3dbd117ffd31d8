/*
 * Each frame, places the camera at a smoothed car position plus an offset that depends on the
 * target's yaw, and applies a second yaw-dependent shift to both the camera and its look-at point.
 * Each offset is chosen from a table by heading and eased toward over time.
 */
using UnityEngine;

public class IsometricCam : MonoBehaviour {
	
	public Car car;
	public Transform target;
	public Vector3[] relativeCamPosition;
	public Vector3[] relativeCarPosition;
	Vector3 relativeCamCurrentPosition;
	Vector3 relativeCarCurrentPosition;

	Vector3 desloc;
	Vector3 carPos;

	public float interpolationCameraSpeed;
	public float interpolationTargetSpeed;
	public bool noInterpolation;

	public Vector3 tremida;
	void Start () {
		desloc = Vector3.zero;
	} 
	   
	void LateUpdate () {
		float rot = target.rotation.eulerAngles.y / 360f;
		int sector = 0;
		float interp = 0;
		int nextSector = 0;


		if (relativeCarPosition.Length > 0) {
			// The yaw is split into equal sectors, one per table entry. With 4 entries and a yaw
			// of 135°, rot*4 is 1.5, so sector 1 is blended halfway toward entry 2; the last
			// sector blends back toward entry 0.
			sector = (int)(rot * relativeCarPosition.Length);
			interp = (rot * relativeCarPosition.Length) - sector;
			if (noInterpolation)
				interp = 0;
			nextSector = sector + 1; 
			if ( nextSector > relativeCarPosition.Length-1 )
				nextSector = 0;
				desloc = Vector3.Lerp(desloc,Vector3.Lerp(relativeCarPosition[sector], relativeCarPosition[nextSector], interp),Time.deltaTime * interpolationTargetSpeed);
		} else {
			desloc = Vector3.zero;
		}
		
		// camera
		
		carPos = Vector3.Lerp(carPos, car.transform.position , Time.deltaTime * 10);
		sector = (int)(rot * relativeCamPosition.Length);
		interp = (rot * relativeCamPosition.Length) - sector;
		if (noInterpolation)
				interp = 0;
		nextSector = sector + 1; 
		if ( nextSector > relativeCamPosition.Length-1 )
				nextSector = 0;

		relativeCamCurrentPosition = Vector3.Lerp(relativeCamCurrentPosition, Vector3.Lerp(relativeCamPosition[sector], relativeCamPosition[nextSector], interp),Time.deltaTime * interpolationCameraSpeed);
		transform.position = carPos + relativeCamCurrentPosition + desloc;
		
		// LateUpdate runs after every Update call, so the camera uses this frame's car position.
		transform.LookAt(carPos + desloc);
	}
}
