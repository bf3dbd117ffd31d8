/*
 * Stores coefficients with index i holding the x^i term, plus a cached derivative array rebuilt
 * whenever coefficients are set. Solve and Derivate evaluate by recursive Horner steps from the
 * highest term down. invalid is only a flag, which callers such as the interpolation routines set.
 */
using System;
using UnityEngine;
using System.Runtime.CompilerServices;

namespace com.branevia.math.analysis {
	public struct Polynomial {

		//-------------------------------Private
		private bool _invalid;
		private int _degree;
		private float[] _polynomial;
		private float[] _derivative;

		//-------------------------------Getters
		public int degree {

			get {

				return _degree;
			}
		}

		public float[] polynomial {

			get {

				return _polynomial;
			}

			set {

				// Keeps the caller's array itself, so later edits to that array change this
				// polynomial but not the cached derivative.
				_polynomial = value;
				_degree = value.Length - 1;

				Derivate();
			}
		}

		public bool invalid {

			get {

				return _invalid;
			}

			set {

				_invalid = value;
			}
		}

		//-----------------------------------------
		private void Derivate() {
			
			if(degree > 0 && _polynomial != null) {
				
				// Coefficients 1, 3, 2 (1 + 3x + 2x²) give derivative coefficients 3, 4.
				_derivative = new float[degree];
				
				for(int i = 0; i < degree; i ++) {
					
					_derivative[i] = _polynomial[i + 1] * (i + 1);
				}
			}
		}

		//---------------------------Constructors
		public Polynomial(params float[] p_coeficients) {
			
			if(p_coeficients.Length > 0) {
				
				this._invalid = false;
				this._degree = p_coeficients.Length - 1;
				this._polynomial = p_coeficients;
				
				_derivative = new float[_degree];
				
				Derivate();
				
				return;
			}
			
			throw new Exception("Invalid coeficients received!");
		}

		public float Solve(float p_x) {
			
			return Solve(_degree, p_x);
		}

		private float Solve(int d, float v) {
			
			if(d > 0) {
				
				// For coefficients c0, c1, c2 the recursion unfolds to (c2·v + c1)·v + c0.
				return v * Solve(d - 1, v) + _polynomial[_degree - d];
			}
			else {
				
				return _polynomial[_degree];
			}
		}

		public float Derivate(float p_x) {
			
			return Derivate(_degree - 1, p_x);
		}
		
		private float Derivate(int d, float v) {
			
			if(d > 0) {
				
				return v * Derivate(d - 1, v) + _derivative[_degree - 1 - d];
			}
			else {
				
				// A constant (degree 0) has no cached derivative: its slope is 0.
				return _degree > 0 ? _derivative[_degree - 1] : 0f;
			}
		}
		
		public override string ToString() {
			
			string result = "";
			
			Debug.Log(_polynomial.Length);

			// Writes the highest power first; negative coefficients carry their own minus sign, so
			// 1, -2 prints ' -2 x^1 + 1 x^0'.
			for(int i = _polynomial.Length - 1; i >= 0; i --) {
				
				if(_polynomial[i] < 0) {

					result += " " + _polynomial[i] + " x^" + i;

				} else {

					result += " + " + _polynomial[i] + " x^" + i;
				}
			}
			
			return result;
		}
	}
}
