using UnityEngine;
using com.branevia.manager;
using com.branevia.motion.tween;

/// <summary>
/// GUI drawing runs from OnGUI, while timers and tweens advance from this Update.
/// </summary>
public class FrameworkManager : MonoBehaviour {
	
	public FrameworkManager(){}
	
	void OnGUI()
	{
		com.branevia.gui.GUIStage.Display();
	}
	
	// Update is called once per frame
	void Update () {	
		TimerManager.Update();
		ByteTween.Update();
    }
}
