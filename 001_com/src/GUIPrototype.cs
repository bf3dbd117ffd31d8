/*
 * Base behaviour that stores the shared GUI stage for subclasses on Start.
 */
using UnityEngine;
using com.branevia.gui;

	
public class GUIPrototype : MonoBehaviour
{
	protected GUIStage stage;
 	
	public virtual void Start ()
	{ 
		stage = GUIStage.stage; 
	}
	
	private void Update ()
	{

	}
}
