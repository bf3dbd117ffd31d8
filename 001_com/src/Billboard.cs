using UnityEngine;

/// <summary>
/// Each frame turns the object's forward axis toward cam. cam must be assigned.
/// </summary>
public class Billboard : MonoBehaviour {
	public Transform cam;

	// Update is called once per frame
	void Update () {
		transform.LookAt (cam);
	}
}
