/*
 * Plays the movie texture on start and loads the interface scene once more than 9 seconds have
 * passed.
 */
using UnityEngine;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;

public class Vinheta : MonoBehaviour {
	
	public MovieTexture anim;
	private float timer;
	
	private void Start () {
		
		 anim.Play();
	
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if( timer > 9 )
			Application.LoadLevel("interface");
	
	}
}
