/*
 * Moves a projectile forward, steers it toward a nearby car, bounces it off walls and keeps it
 * hovering above the ground until its lifetime runs out.
 */
using UnityEngine;
using com.branevia.math.spline;
public class PlasmaBall : MonoBehaviour {
	public float lifeTime;
	public GameObject particulas;
	public LayerMask layerMask;
	Vector3 startDir;
	Vector3 startPos;
	public int ignoreID;
	
	void Start () {
		Vector3 tempDir = transform.right;
		tempDir.y = 0;
		// The launch right axis, flattened, which GetNearestCar uses with startPos as a fixed
		// dividing line.
		startDir = tempDir.normalized;
		startPos = transform.position;
	}
	
	void Update () {

		transform.Translate(  Vector3.forward*Time.deltaTime*14f );

		lifeTime -=Time.deltaTime;
		// Destroy takes effect after the frame, so the rest of this Update still runs.
		if( lifeTime <0)
		    Destroy(gameObject);
		
		RaycastHit hit;
		
		int carID = GetNearestCar(Level.cars);
		if(  carID != -1 ){
			Vector3 car = Level.cars[carID].position;
			car.y = 0;

			Vector3 myPos = transform.position;
			myPos.y = 0;

			transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(car-myPos),Time.deltaTime*8);
		}
		
		// The ray starts 0.45 below centre, and only walls within 1 unit reflect the heading. The
		// normal is flattened so the ball stays level.
		if (Physics.Raycast (transform.position-transform.up*0.45f, transform.forward, out hit, 10, (int)layerMask) && hit.distance < 1f) {
			transform.forward = Vector3.Reflect (transform.forward, new Vector3 (hit.normal.x, 0, hit.normal.z));
		}
		
		
		if(Physics.Raycast(transform.position+Vector3.up*0.5f,-transform.up,out hit,15,(int)layerMask)){
			
			transform.position = new Vector3(transform.position.x, hit.point.y+0.5f, transform.position.z);
		}
		
		
	}
	
	int GetNearestCar(Transform[] t){
		float dist = 100000;
		int index = -1;
		for(int i=0; i < t.Length; i++){
			
			if(i != ignoreID){
				float sqrDist = Vector3.SqrMagnitude(transform.position-t[i].position);
				// Only cars within about 2.24 units (the root of 5) are candidates.
				if( sqrDist < dist && sqrDist < 5){
					
					
					// Accepts cars on the forward side of the launch line: startDir (1,0,0) with
					// an offset of (0,0,3) gives cross.y of -3.
					Vector3 cross = Vector3.Cross(startDir,t[i].position - startPos);	
					if(cross.y < 0){
						index = i;
						dist = Vector3.SqrMagnitude(transform.position-t[i].position);
					}
				}
			}
		}
		
		return index;
	}
}
