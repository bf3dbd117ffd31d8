/*
 * Sorts what the car's collider is touching on each physics step by the other object's tag. Solid
 * hits average the contact points, spawn rate-limited impact particles, and record the impact
 * position and direction. Pickup and hazard tags only raise flags (powerUP, powerDown, roadOut) or
 * destroy the object. Start needs road assigned so that the track's untagged child colliders are
 * ignored.
 */
using UnityEngine;

public class CarCollider : MonoBehaviour 
{
	public Vector3 v;
	public GameObject impactParticles;
	public Car car;

	public bool powerUP;
	public bool powerDown;
	public bool roadOut;
	public bool freeSlot;

	public Vector3 targetDir;
	public Vector3 targetPos;
	public Vector3 impactPos;
	public float particleDelay;
	public string tagName;

	public Transform road;

	void Start()
	{
		freeSlot = true;
		roadOut = false;
		IgnoreCollisionChild(road);
	}

	void Update()
	{
		// particleDelay counts down at twice real time, so the 0.5 set after a spawn allows one
		// burst every 0.25 s.
		if (particleDelay > 0)
			particleDelay -= Time.deltaTime * 2;
	}

	void IgnoreCollisionChild(Transform t)
	{
		// Recurses through every descendant of t, but not t itself, so nested track pieces are
		// covered too.
		for (int i=0; i<t.GetChildCount(); i++)
		{
			if (t.GetChild(i).tag == "Untagged" && t.GetChild(i).collider != null && t.GetChild(i).collider.gameObject.active)
				Physics.IgnoreCollision(collider, t.GetChild(i).collider);
			IgnoreCollisionChild(t.GetChild(i));
		}
	}

	void OnCollisionStay(Collision collisionInfo)
	{
		v = Vector3.zero;
		targetDir = collisionInfo.transform.forward;
		targetPos = collisionInfo.transform.position;
		
		tagName = collisionInfo.transform.tag;
		
				
		
		
		if(collisionInfo.transform.tag != "speedUP" && collisionInfo.transform.tag != "powerUP" && collisionInfo.transform.tag != "out"  && collisionInfo.transform.tag != "water" && collisionInfo.transform.tag != "falseTire"  && collisionInfo.transform.tag != "Untagged")
		{
			car.carColliding = false;
			foreach (ContactPoint contact in collisionInfo.contacts)
			{
				v += contact.point;
			}		
			
			

			// Skipped when there are no contacts, so v is never divided by zero.
			if(collisionInfo.contacts.Length > 0)
			{
				v /= collisionInfo.contacts.Length;			
			}
			
			
			
			if (particleDelay <= 0)
			{
				Instantiate(impactParticles, v, Quaternion.identity);
				particleDelay = 0.5f;
			}

			impactPos = v;
			
			// Turns the average into a unit direction from the car. Contacts at (0,0,2) and
			// (0,0,4) average to (0,0,3), and with the car at the origin v becomes (0,0,1).
			v -= transform.position;
			
			v.Normalize();
			
			if(collisionInfo.transform.tag == "plasma"){
				Destroy(collisionInfo.gameObject);
				
			}
		}
		
		else {
		
			// A powerUP pickup is taken and deactivated only while freeSlot is true; otherwise it
			// is left in place.
			if(collisionInfo.transform.tag == "powerUP" && freeSlot){			
				powerUP = true;
				PowerUp item = (PowerUp)collisionInfo.gameObject.GetComponent("PowerUp");
				item.Desactivate();			
			}
			if(collisionInfo.transform.tag == "speedUP")
				powerUP = true;
			
			if(collisionInfo.transform.tag == "out")
				roadOut = true;
			
			if(collisionInfo.transform.tag == "water")
				powerDown = true;
			if(collisionInfo.transform.tag == "falseTire"){
				powerDown = true;			
				Destroy(collisionInfo.gameObject);
			}					
		}
		
	}
}
