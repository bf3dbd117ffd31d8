/*
 * Picks the visible car model. It hides every body and wheel renderer, then shows the body and
 * wheel set for car.carModel and hands that set's transforms and renderers to the car.
 */
using UnityEngine;

public class SetsManager : MonoBehaviour {

	public Car car;
	public Transform[] carBody;

	public Transform[] rodas1;
	public Transform[] frontWheel1;

	public Transform[] rodas2;
	public Transform[] frontWheel2;

	public Transform[] rodas3;
	public Transform[] frontWheel3;

	public Transform[] rodas4;
	public Transform[] frontWheel4;
	// Use this for initialization
	void Start () {
		// Wheel renderers fill slots from 0 and the body takes slot 4, so a wheel set may hold at
		// most four entries.
		car.renderers = new Renderer[5];
		// Uses carBody's length for all four wheel arrays, so each must be at least that long.
		for(int i = 0; i < carBody.Length; i++)
		{
			carBody[i].renderer.enabled = false;
			rodas1[i].renderer.enabled = false;
			rodas2[i].renderer.enabled = false;
			rodas3[i].renderer.enabled = false;
			rodas4[i].renderer.enabled = false;
		}
		
		carBody[car.carModel].renderer.enabled = true;

		// carModel 0 to 3 selects sets 1 to 4; any other value leaves rodas and frontWheel
		// unassigned.
		switch(car.carModel)
		{
		    case 0:
		    	car.rodas = rodas1;
				car.frontWheel = frontWheel1;
				for(int i = 0; i < rodas1.Length; i++){
					rodas1[i].renderer.enabled = true;
					car.renderers[i] = rodas1[i].renderer;
				}
		        break;
		    case 1:
		    	car.rodas = rodas2;
				
				car.frontWheel = frontWheel2;
				for(int i = 0; i < rodas2.Length; i++){
					rodas2[i].renderer.enabled = true;
					car.renderers[i] = rodas2[i].renderer;
				}
		        break;
		    case 2:
		    	car.rodas = rodas3;
				car.frontWheel = frontWheel3;

				for(int i = 0; i < rodas3.Length; i++){
					rodas3[i].renderer.enabled = true;
					car.renderers[i] = rodas3[i].renderer;
				}
		        break;
		    case 3:
		    	car.rodas = rodas4;

				car.frontWheel = frontWheel4;
				for(int i = 0; i < rodas4.Length; i++){
					rodas4[i].renderer.enabled = true;
					car.renderers[i] = rodas4[i].renderer;
				}
		        break;
		}
		car.renderers[4] = carBody[car.carModel].renderer;
	}
}
