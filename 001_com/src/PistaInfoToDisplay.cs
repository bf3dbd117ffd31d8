/*
 * Shows a track by spawning PrefabPista at (0, -0.2, 0) with no rotation and the scale given at
 * construction. Hide destroys that instance, and PrefabPista must be set before Show.
 */
using System;
using UnityEngine;
	
	class PistaInfoToDisplay
	{
		private UnityEngine.Object _pista3D;
		
		private GameObject _prefabPista;
		private Vector3 ScalePista;

		public PistaInfoToDisplay (Vector3 p_scale_pista)
		{
			ScalePista = p_scale_pista;

		}

		public GameObject PrefabPista {
			get {
				return _prefabPista;
			}
			set {
				_prefabPista = value;
			}
		}
	public void Hide()
	{
		if(_pista3D != null)
			UnityEngine.Object.Destroy(_pista3D);
 	}
	public void Show()
	{
		_pista3D = (GameObject)UnityEngine.Object.Instantiate(_prefabPista, new Vector3(0f,-0.2f,0f), Quaternion.identity);
		((GameObject)_pista3D).transform.localScale = ScalePista;
	}
	
}
