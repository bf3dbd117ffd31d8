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
	
			float _time1 = 0;
			float _time2 = 0;
		
			_time1 += c1.timePistas;
			_time2 += c2.timePistas;
		
			if(_time1 > _time2)
				return 1;
			if(_time1 < _time2)
				return -1;
			return 0;
		}
		
	}
