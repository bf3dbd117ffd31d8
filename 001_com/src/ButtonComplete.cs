/*
 * An image button built from three sprites stacked at the origin, whose looks change only through
 * their alpha. Hover fades the over sprite in and out, and a press fades it in and latches
 * isActive, which then blocks the hover fades. IsDesactived swaps the enabled and disabled sprites
 * and drops or re-registers the mouse listeners. IsActive drives the pressed and released looks
 * from code.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween.transition;
using com.branevia.motion.tween;

public class ButtonComplete : GUIContainer
{
	private GUISprite enabled;
	private GUISprite over;
	
	private GUISprite active;
	private GUISprite desactive;
	private bool isActive;
	private bool isDesactived;
	
	public ButtonComplete(Texture2D p_enabled, Texture2D p_over, Texture2D p_desactived)
	{
		
		enabled = new GUISprite(p_enabled);
		enabled.x = 0;
		enabled.y = 0;
		AddChild(enabled);
		
		
		over = new GUISprite(p_over);
		over.x = 0;
		over.y = 0;
		over.alpha = 0;
		AddChild(over);
		
		desactive = new GUISprite(p_desactived);
		desactive.x = 0;
		desactive.y = 0;
		AddChild(desactive);
		
		IsDesactived = false;
		
		AddListener(GUIMouseEventType.OVER, on_over);
		AddListener(GUIMouseEventType.OUT, on_out);
		AddListener(GUIMouseEventType.PRESS, on_click);
	
	}

	/// <summary>
	/// The reported size is always the enabled texture's; a set goes to the base and does not
	/// change what this getter returns.
	/// </summary>
	public override float width {
		get{ return enabled.width;}
		set { base.width = value;}
	}
	
	public override float height {
		get{ return enabled.height;}
		set { base.height = value;}
	}
	
	public bool IsDesactived {
		get { return isDesactived;}
		set {
			isDesactived = value;
			
			if(isDesactived)
			{
				// Besides dropping the listeners, this path forces IsActive false, which runs
				// on_out and fades the over sprite out.
				RemoveAllListeners(GUIMouseEventType.OUT);
				RemoveAllListeners(GUIMouseEventType.OVER);
				if(this.HasListener(GUIMouseEventType.PRESS))
					RemoveListener(GUIMouseEventType.PRESS, on_click);
				desactive.alpha = 1f;
				enabled.alpha = 0;
				IsActive = false;
			}
			else
			{
				desactive.alpha = 0;
				enabled.alpha = 1f;
				// Listeners are removed before being added again, so repeated sets to false leave
				// one registration of each handler.
				if(this.HasListener(GUIMouseEventType.PRESS))
					RemoveListener(GUIMouseEventType.PRESS, on_click);
				
				RemoveAllListeners(GUIMouseEventType.OUT);
				RemoveAllListeners(GUIMouseEventType.OVER);
				
				AddListener(GUIMouseEventType.OVER, on_over);
				AddListener(GUIMouseEventType.OUT, on_out);
				AddListener(GUIMouseEventType.PRESS, on_click);
			}
		}
	}
	
	public bool IsActive
	{
		get { return isActive;}
		set { 
			isActive = value; 
			
			if(isActive)
			{
				on_click(default(GUIBaseEvent));
			}
			else
			{
				on_out(default(GUIBaseEvent));
			}
		}
	} 
	
	private void on_click(GUIBaseEvent be)
	{
		ByteTween.Cancel(over);
		ByteTween.Add(over, "alpha", 1f, 0.2f, 0, CubicEase.Out);
		// Only the IsActive setter assigns false again, so a pressed button keeps ignoring hover
		// until IsActive or IsDesactived is set.
		isActive = true;
	}
	
	private void on_over(GUIBaseEvent be)
	{
		if(isActive == false)
			ByteTween.Add(over, "alpha", 1f,0.5f, 0, CubicEase.Out);
	}
	
	private void on_out(GUIBaseEvent be)
	{
		if(isActive == false)
			ByteTween.Add(over, "alpha", 0, 0.4f, 0, CubicEase.OutBack);
	}
}
