/*
 * Desactivate hides the tire and makes the collider a trigger for returnTimer seconds. Update
 * restores both once the timer reaches zero and keeps re-applying them every frame after that.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
	public float returnTimer;
	public Renderer tire;
	float timer;
	void Start () 
	{
	
	}
	
	void Update () 
	{
		if (timer > 0) 
		{
			timer -= Time.deltaTime;
		}
		else
		{
			tire.enabled = true;
			collider.isTrigger = false;
		}
	}

	public void Desactivate()
	{
		tire.enabled = false;
		collider.isTrigger = true;
		timer = returnTimer;
	}
}
