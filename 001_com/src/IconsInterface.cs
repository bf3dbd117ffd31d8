/*
 * Builds three in-game icon buttons for sound, full screen and exit, each a GUIMovieClip cut from
 * the "iconsInGame" sheet with its own start frame. Hover and out handlers swap frames, with frame
 * n as the resting look and n + 4 as the hover look. The sound icon mirrors its state to the
 * global AudioListener volume, the full-screen icon toggles the screen mode and the GameManager
 * border sprites, and the exit icon raises CLOSE before any quitting.
 */
using UnityEngine;
using com.branevia.events;
using com.branevia.gui;

public class IconsInterface : GUIContainer {
	
	public GUIMovieClip _iconSom;
	public GUIMovieClip _iconFull;
	public GUIMovieClip _iconExit;
	/// <summary>
	/// True while audio is on; the sound handlers use it to choose the off frames (0 and 4) or the
	/// on frames (1 and 5).
	/// </summary>
	private bool sound;
	
	public IconsInterface() {
		
		var iconSom = new GUIMovieClip();
		iconSom.LoadMovie(RocknrollGUI.LoadTexture("iconsInGame"), 1, 0, 8, 32, 32);
		
		GUIEventHandler onOverSom = ev => {		
			if(!this.sound){
				iconSom.frame = 4;
			}else{
				iconSom.frame = 5;		
			}
		};
		
		GUIEventHandler onOutSom = ev => {
			if(!this.sound){
				iconSom.frame = 0;
			}else{
				iconSom.frame = 1;
			}
		};
		// Runs on DOWN while the pointer is over the icon, so it sets the hover frame of the new
		// state and mutes or restores all audio.
		GUIEventHandler onClickSom = ev => {	
			this.sound = !this.sound;
			if(!this.sound){
				iconSom.frame = 4;
				AudioListener.volume = 0;
			}else{
				iconSom.frame = 5;
				AudioListener.volume = 1;
			}
		};
		
		iconSom.size = new Vector2(26, 26);
		// Offsets of -64, -32 and 0 place the three 26-pixel icons 32 pixels apart.
		iconSom.x -= 64;
		// Starts as the global listener volume is, sound on matching frame 1.
		sound = AudioListener.volume > 0;
		iconSom.frame = sound ? 1 : 0;
		iconSom.AddListener(GUIMouseEventType.OVER, 	onOverSom);
		iconSom.AddListener(GUIMouseEventType.OUT, 	onOutSom);
		iconSom.AddListener(GUIMouseEventType.DOWN, 	onClickSom);
		AddChild(iconSom);
		
		var iconFull = new GUIMovieClip();
		
		GUIEventHandler onClickFull = ev => {	
			try{
				// Going full screen takes the last entry of Screen.resolutions; an empty array
				// makes that index -1 and throws, and the catch drops the exception.
				if(!Screen.fullScreen){
					GameManager.Border.visible = false;
					GameManager.BorderFullScreen.visible = true;
					Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
					Screen.fullScreen = true;
				}else{
					GameManager.Border.visible = true;
					GameManager.BorderFullScreen.visible = false;
					Screen.SetResolution(900, 500, false);
					Screen.fullScreen = false;
				}
			}catch(System.Exception){}
		};
		GUIEventHandler onOutFull = ev => {
			iconFull.frame = 2;
		};
		GUIEventHandler onOverFull = ev => {
			iconFull.frame = 6;
		};
		
		iconFull.LoadMovie(RocknrollGUI.LoadTexture("iconsInGame"), 1, 2, 8, 32, 32);
		iconFull.size = new Vector2(26, 26);
		iconFull.x -= 32;
		iconFull.AddListener(GUIMouseEventType.OVER, 	onOverFull);
		iconFull.AddListener(GUIMouseEventType.OUT, 	onOutFull);
		iconFull.AddListener(GUIMouseEventType.DOWN, 	onClickFull); 
		// The borders are set from the current mode here so they match before the first click.
		if(Screen.fullScreen){
			GameManager.Border.visible = false;
			GameManager.BorderFullScreen.visible = true;
		}else{
			GameManager.Border.visible = true;
			GameManager.BorderFullScreen.visible = false;
		}
		AddChild(iconFull);
		
		var iconExit = new GUIMovieClip();
		
		GUIEventHandler onClickExit = ev => {	
			
			this.Dispatch((int)IconsInterfaceEvents.CLOSE, new object[0]);
			
			// CLOSE goes out on every click, but leaving happens only when GameManager.scene is 1:
			// web player builds detach ScreenControl and load "loading", other platforms quit.
			if(GameManager.scene == 1){
				if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer){
					Screen.SetResolution(900, 502, false);
					Loader.exit = true;
					GUIStage.stage.RemoveChild(GameManager.ScreenControl);
					Application.LoadLevel("loading");
				}else{
					Application.Quit();
				}
			}
		};
		GUIEventHandler onOutExit = ev => {
			iconExit.frame = 3;
		};
		GUIEventHandler onOverExit = ev => {
			iconExit.frame = 7;
		};
		
		iconExit.LoadMovie(RocknrollGUI.LoadTexture("iconsInGame"), 1, 3, 8, 32, 32);
		iconExit.size = new Vector2(26, 26);
		iconExit.AddListener(GUIMouseEventType.OVER, 	onOverExit); 
		iconExit.AddListener(GUIMouseEventType.OUT, 	onOutExit);
		iconExit.AddListener(GUIMouseEventType.DOWN,	onClickExit); 
		AddChild(iconExit);
	}
}
