/*
 * Runs only the base GUIPrototype start-up and holds two Speedometer fields.
 */
using UnityEngine;
using com.branevia.manager;
using com.branevia.system;

class HUD : GUIPrototype 
{
	Speedometer _gui;
	Speedometer _gui2;

	public override void Start()
	{
		base.Start();
	}
}
