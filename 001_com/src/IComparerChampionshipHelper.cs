/*
 * Stand-alone comparer with the same ranking as CarUserManager.Compare: higher AcumulatedPoints
 * first, then lower timePistas; fully equal entries compare as 0.
 */
using System.Collections;
using System.Collections.Generic;

	class IComparerChampionshipHelper : IComparer<CarUserManager>
	{
		public IComparerChampionshipHelper ()
		{
		}
		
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
		
	}
