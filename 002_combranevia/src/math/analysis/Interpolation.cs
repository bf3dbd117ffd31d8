/*
 * Fits polynomials to points by least squares. Each method builds the normal equations, where m[i,
 * j] sums x^(i+j) and the last column sums y·x^i, and solves them with LinearSystem.LinearSolve.
 * The coefficients, constant term first, go into a Polynomial, or the result is flagged invalid
 * when the solver returns null.
 */
using System;
using UnityEngine;
using com.branevia.math.algebra;

namespace com.branevia.math.analysis {
	public class Interpolation {

		public static Polynomial Newton(int target_degree, params Vector2[] p_values) {
		
			if(p_values.Length > 0) {
				
				// target_degree becomes a coefficient count capped at the number of points, so
				// three points with distinct x and any degree of 2 or more give the quadratic
				// through all three.
				target_degree ++;

				if(target_degree > p_values.Length) {

					target_degree = p_values.Length;
				}
				
				float[] result;
				float[,] m = new float[target_degree, target_degree + 1];
				
				for(int i = 0; i < target_degree; i ++) {
					
					for(int j = 0; j <= target_degree; j ++) {
						
						m[i, j] = 0;
					}
				}
				
				for(int n = 0;n < p_values.Length; n ++) {
					
					for(int i = 0; i < target_degree; i ++) {
						
						for(int j = 0; j < target_degree; j ++) {
							
							m[i, j] += Mathf.Pow(p_values[n].x, i + j);
						}
						
						m[i, target_degree] += p_values[n].y * Mathf.Pow(p_values[n].x, i);
					}
				}
				
				result = LinearSystem.LinearSolve(m, target_degree);
				
				if(result != null) {
					
					return new Polynomial(result);
				}
				
				return new Polynomial() {invalid = true};
			}
			
			throw new Exception("Invalid arguments!");
		}
		
		public static Polynomial MinimumQuadratic(int target_degree, params Vector2[] p_values) {
			
			// Here target_degree is already the coefficient count, so 2 fits a line; an empty
			// point array throws in both methods.
			if(p_values.Length > 0) {
				
				float[] result;
				float[,] m = new float[target_degree, target_degree + 1];
				
				for(int i = 0; i < target_degree; i ++) {
					
					for(int j = 0; j <= target_degree; j ++) {
						
						m[i, j] = 0;
					}
				}
				
				for(int n = 0;n < p_values.Length; n ++) {
					
					for(int i = 0; i < target_degree; i ++) {
						
						for(int j = 0; j < target_degree; j ++) {
							
							m[i, j] += Mathf.Pow(p_values[n].x, i + j);
						}
						
						m[i, target_degree] += p_values[n].y * Mathf.Pow(p_values[n].x, i);
					}
				}
				
				result = LinearSystem.LinearSolve(m, target_degree);
				
				if(result != null) {
					
					return new Polynomial(result);
				}
				
				return new Polynomial() {invalid = true};
			}
			
			throw new Exception("Invalid arguments!");
		}
	}
}
