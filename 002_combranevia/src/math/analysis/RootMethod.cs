/*
 * Finds a real root of a Polynomial by bisection, false position, Newton-Raphson or the secant
 * method. Each short overload passes 15 as the iteration limit. Every method returns
 * float.PositiveInfinity when that limit passes before its stopping test succeeds.
 */
using UnityEngine;

namespace com.branevia.math.analysis {
	public class RootMethod {
		
		public static float Bipartition(Polynomial p, float x_min, float x_max, float precision) {
			
			return Bipartition(p, x_min, x_max, precision, 15);
		}
		
		public static float Bipartition(Polynomial p, float x_min, float x_max, float precision, int max_iteractions) {
			
			float min_value = p.Solve(x_min);
			
			int iteractions = 0;
			
			float x, v;

			while(true) {
				
				iteractions ++;

				v = p.Solve(x = (x_min + x_max) / 2);
				
				// A sign change between x_min and the midpoint keeps the left half; otherwise the
				// left end moves up. From [0, 1] with precision 0.01, the width halves to 1/128
				// after 7 passes and the last midpoint is returned.
				if(min_value * v < 0) {
					
					x_max = x;
				}
				else {
					
					x_min = x;
					min_value = v;
				}
				
				if(Mathf.Abs(x_min - x_max) < precision) {
					
					break;
				}
				
				if(iteractions > max_iteractions) {
					
					return float.PositiveInfinity;
				}
			}
			
			return x;
		}
		
		public static float FalsePosition(Polynomial p, float x_min, float x_max, float precision) {
			
			return FalsePosition(p, x_min, x_max, precision, 15);
		}
		
		public static float FalsePosition(Polynomial p, float x_min, float x_max, float precision, int max_iteractions) {
			
			int iteractions = 0;
			
			float v_min, v_max, v;
			
			float last_x = x_max;
			float x;

			do {
				
				iteractions ++;

				v_min = p.Solve(x_min);
				v_max = p.Solve(x_max);
				
				// This is where the chord through both end values crosses zero; for x − 0.5 on [0,
				// 1] the first estimate is 0.5 and the next repeats it, so 0.5 is returned.
				x = x_min - v_min * (x_max - x_min) / (v_max - v_min);
				
				float distance = Mathf.Abs(x - last_x);
				
				if(distance < precision) {
					
					return x;
				}
				
				last_x = x;

				v = p.Solve(x);

				if(v_min * v > 0) {
					
					x_min = x;
				}
				else {
					
					x_max = x;
				}

			} while(iteractions <= max_iteractions);

			return float.PositiveInfinity;
		}
		
		public static float NewtonRaphson(Polynomial p, float start_x, float precision) {
			
			return NewtonRaphson(p, start_x, precision, 15);
		}
		
		public static float NewtonRaphson(Polynomial p, float start_x, float precision, int max_iteractions) {
			
			int iteractions = 0;

			float x;

			do {
				
				iteractions ++;

				// For x² − 2 (coefficients -2, 0, 1) starting at 1, the steps give 1.5 and then
				// about 1.4167; it returns once a step is shorter than precision.
				x = start_x - p.Solve(start_x) / p.Derivate(start_x);
				
				if(Mathf.Abs(x - start_x) < precision) {
					
					return x;
				}
				
				start_x = x;

			} while (iteractions <= max_iteractions);

			return float.PositiveInfinity;
		}
		
		public static float Secant(Polynomial p, float x0, float x1, float precision) {
			
			return Secant(p, x0, x1, precision, 15);
		}
		
		public static float Secant(Polynomial p, float x0, float x1, float precision, int max_iteractions) {
			
			float x;

			int iteractions = 0;

			do {
				
				iteractions ++;

				float v0 = p.Solve(x0);
				float v1 = p.Solve(x1);
				
				// Zero of the line through the last two points, algebraically x1 − v1·(x1 −
				// x0)/(v1 − v0).
				x = (x0 * v1 - (x1 * v0)) / (v1 - v0);
				
				if(Mathf.Abs(x - x1) < precision) {
					
					return x;
				}

				x0 = x1;
				x1 = x;

			} while(iteractions <= max_iteractions);

			return float.PositiveInfinity;
		}
	}
}
