/*
 * On trigger entry, pushes bodies tagged teste1 with an impulse of 20 along the sensor's forward
 * axis.
 */
using UnityEngine;

public class Sensor : MonoBehaviour {
	public bool colidindo;
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "teste1"){
			other.rigidbody.AddForce((transform.forward*20),ForceMode.Impulse);
		}
	}
}
