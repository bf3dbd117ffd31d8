/*
 * Tracks one player's car, id and points, and orders players for a ranking: more AcumulatedPoints
 * first, and on equal points the lower timePistas first.
 */
using System.Collections;
using System.Collections.Generic;


class CarUserManager : IComparer<CarUserManager>, IComparer
{
	public int Car;
	public int AcumulatedPoints;
	public bool isRealPlayer;
	public int idPlayer;

	
	private float _timePistas;
	
	public CarUserManager (int p_car, int id_user)
	{
		idPlayer = id_user;
		AcumulatedPoints = 0;
		Car = p_car;
	}

	int System.Collections.Generic.IComparer<CarUserManager>.Compare(CarUserManager x, CarUserManager y)
	{
		return Compare(x,y);
	}
	
	int System.Collections.IComparer.Compare(object x, object y)
	{
		return Compare(x,y);
	}
	
	public float timePistas {
		get {
			return _timePistas;
		}
		set {
			_timePistas = value;
		}
	}
	
	/// <summary>
	/// Example: 10 points against 8 returns -1. At 10 points each, times 62.5 and 70 also return
	/// -1, so 62.5 ranks first.
	/// </summary>
	public int Compare(CarUserManager c1, CarUserManager c2)
	{
		if(c1.AcumulatedPoints > c2.AcumulatedPoints)
			return -1;
		if(c1.AcumulatedPoints < c2.AcumulatedPoints)
			return 1;

		float time1 = c1.timePistas;
		float time2 = c2.timePistas;
		
		if(time1 > time2)
			return 1;
		if(time1 < time2)
			return -1;
		return 0;
	}
	
	/// <summary>
	/// A non-null argument of another type makes the cast throw InvalidCastException.
	/// </summary>
	public int Compare(object x, object y)
	{
		CarUserManager c1 = (CarUserManager)x;
		CarUserManager c2 = (CarUserManager) y;
		return Compare(c1,c2);
	}
	
}
