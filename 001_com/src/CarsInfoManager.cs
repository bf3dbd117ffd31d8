/*
 * Keeps four shared car stat sets in static fields. On Awake it hands each one the prefab set in
 * the inspector, so their Show needs this component awake first.
 */
using UnityEngine;

class CarsInfoManager : MonoBehaviour
{
	public static CarInfoToDisplay car1 = new CarInfoToDisplay(7,5,6,4);
	public GameObject _car1;
	public static CarInfoToDisplay car2 = new CarInfoToDisplay(9,2,4,3);
	public GameObject _car2;
	public static CarInfoToDisplay car3 = new CarInfoToDisplay(5,8,7,4);
	public GameObject _car3;
	public static CarInfoToDisplay car4 = new CarInfoToDisplay(6,5,2,8);
	public GameObject _car4;

	public static CarInfoToDisplay actualSelected;


	public CarsInfoManager ()
	{
	}
	
	public void Awake(){
		car1.prefabCar = _car1;
		car2.prefabCar = _car2;
		car3.prefabCar = _car3;
		car4.prefabCar = _car4;
	}
}
