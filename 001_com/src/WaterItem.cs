/*
 * A puddle that grows, lingers, fades and settles on the ground below it. While duration is
 * positive it counts down and widens x and z by 2 per second until x reaches 1. After that, alpha
 * falls from 0.8 by 0.5 per second into the material's _AlphaRatio, and at zero the object is
 * destroyed and the static npocas count drops.
 */
using UnityEngine;

public class WaterItem : MonoBehaviour {
	
	public float duration;
	
	public Renderer childRenderer;
	
	private Material instanceMaterial;
	
	public LayerMask layerMask;
	
	public static int npocas; 
	
	
	private float alpha;
	
	private Transform thisTransform;
	private Vector3 localScale;
	
	private bool stopRaycasting;
	
	// Use this for initialization
	void Start () {
		// Renderer.material returns a per-object copy, so fading one puddle leaves others
		// untouched.
		instanceMaterial = childRenderer.material;
		npocas ++;
		
		alpha = 0.8F;
		
		thisTransform = transform;
		
		localScale = thisTransform.localScale;
		
		stopRaycasting = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if( duration < 0 ){
			
			alpha -= 0.5F * Time.deltaTime;
			
			if( alpha > 0 ){ 
				
				instanceMaterial.SetFloat("_AlphaRatio",alpha );
				
			}else {
				
				npocas --;
				
				Destroy(this.gameObject);
				
				
			}	
			
		}else{
			
			duration -= Time.deltaTime;
			
			if( localScale.x < 1 ){
			
				float variation = (Time.deltaTime * 2);
			
				localScale += new Vector3(variation, 0, variation);
			
				thisTransform.localScale = localScale;
			}
		}
		
		RaycastHit hit;
		
		// The ray starts 0.5 above the pivot and reaches 35 down. The puddle aligns to the hit
		// normal and sinks 7 units per second until within 0.3 of the hit point, then snaps to 0.1
		// above it and stops casting.
		if( (!stopRaycasting) && Physics.Raycast( thisTransform.position + Vector3.up*0.5F , -Vector3.up, out hit, 35, layerMask )){
			
			
			thisTransform.up = hit.normal;
			
			if( thisTransform.position.y > hit.point.y + 0.3F){
				 
				thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y - Time.deltaTime*7f, thisTransform.position.z);
				
			}else {
				stopRaycasting = true;
				thisTransform.position = new Vector3(thisTransform.position.x, hit.point.y + 0.1f, thisTransform.position.z);
				
			}
		}
		
		
	}
	
}
