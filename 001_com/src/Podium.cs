/*
 * Sorts the players, maps the top three players' Car values to model slots, and activates the
 * matching model in each of the three placement arrays.
 */
using UnityEngine;

public class Podium : MonoBehaviour {
	public Transform[] cars, cars2, cars3;
	public int primeiro,segundo,terceiro;
	void Start () {

		System.Collections.Generic.List<CarUserManager> users = new System.Collections.Generic.List<CarUserManager> ();
		foreach(CarUserManager u in GameManager.users.ToArray()){
			users.Add(u);
		}
		
		// Order comes from CarUserManager's own comparison, and users[0..2] needs at least three
		// users.
		users.Sort (new CarUserManager(0, 0));

		// Car values 1 to 4 map to slots 2, 1, 3 and 0; any other value leaves the field at its
		// inspector value.
		switch(users[0].Car){
			case 1: primeiro = 2;
				break;
			case 2: primeiro = 1;
				break;
			case 3:  primeiro = 3;
				break;
				case 4:	 primeiro = 0;
					break;
			}

		switch(users[1].Car){
			case 1: segundo = 2;
				break;
			case 2: segundo = 1;
				break;
			case 3:  segundo = 3;
				break;
			case 4:	 segundo = 0;
				break;
			}
			
		switch(users[2].Car){
			case 1: terceiro = 2;
				break;
			case 2: terceiro = 1;
				break;
			case 3:  terceiro = 3;
				break;
			case 4:	 terceiro = 0;
				break;
			}

		for(int i=0; i<4; i++){

			if(i == primeiro){
				Ativar(cars[i]);				
			}

			if(i == segundo){
				Ativar(cars2[i]);					
			}

			if(i == terceiro){
				Ativar(cars3[i]);					
			}
		}
		
		
	}

	/// <summary>
	/// Recurses so every object in the hierarchy is switched on, not just the root.
	/// </summary>
	void Ativar(Transform t){
		t.gameObject.active = true;
		for(int i=0; i<t.childCount; i++){
			Ativar(t.GetChild(i));
		}
	}
}
