/*
 * Switches this camera between its IsometricCam and TerceiraPessoa components when the player's
 * "changeCam" button is pressed. On each switch it restores the field of view (62 for one player,
 * 50 otherwise) and alternates the indicator texture.
 */
using UnityEngine;

public class CamManager : MonoBehaviour {
	public int player;
	public GUITexture gt;
	public Texture[] tx;
	/// <summary>
	/// False on the first press, so that press shows tx[0] and the next shows tx[1].
	/// </summary>
	bool useSecondTexture;
	// Use this for initialization
	void Start () {
		if ( Level.N_PLAYERS == 1 )
		{
			GetComponent<IsometricCam>().camera.fieldOfView = 62;
		}else{
			GetComponent<IsometricCam>().camera.fieldOfView = 50;
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		// With one player, the "changeCam2" button also toggles this camera.
		if( Input.GetButtonDown( "changeCam" + player ) || ((Level.N_PLAYERS == 1)&&Input.GetButtonDown( "changeCam2" )) )
		{
			GetComponent<IsometricCam>().enabled = !GetComponent<IsometricCam>().enabled;
			if ( Level.N_PLAYERS == 1 )
			{
				GetComponent<IsometricCam>().camera.fieldOfView = 62;
			}else{
				GetComponent<IsometricCam>().camera.fieldOfView = 50;
			}
			GetComponent<TerceiraPessoa>().enabled = !GetComponent<TerceiraPessoa>().enabled;
			if(!useSecondTexture){
				gt.texture = tx[0];
			}else{
				gt.texture = tx[1];
			}
			useSecondTexture = !useSecondTexture;
		}	
	}
}
