/*
 * Holds four fixed integer stats and a prefab for one car. Show spawns a 0.65-scale copy at (0,
 * -0.2, 0), and Hide destroys the copy from the latest Show.
 */
using System;
using UnityEngine;

class CarInfoToDisplay
{
	public int Velocidade;
	public int Peso;
	public int Drift;
	public int Acel;
	public UnityEngine.Object _car3D;
	private GameObject _prefabCar;
	
	public CarInfoToDisplay (int p_vel, int p_peso, int p_drift, int p_acel)
	{
		Velocidade = p_vel;
		Peso = p_peso;
		Drift = p_drift;
		Acel = p_acel;
	}

	public GameObject prefabCar {
		get {
			return _prefabCar;
		}
		set {
			_prefabCar = value;
		}
	}
	public void Hide()
	{
		UnityEngine.Object.Destroy(_car3D);
	}
	public void Show()
	{
		_car3D = (GameObject)UnityEngine.Object.Instantiate(prefabCar, new Vector3(0f,-0.2f,0f), Quaternion.Euler(new Vector3(00f,00f,0f)));
		((GameObject)_car3D).transform.localScale = new Vector3(0.65f,0.65f,0.65f);
	}
	
}
