/*
 * Wraps the given container, moved to the origin, inside an inner container with hasMask enabled,
 * and adds that inner container as this object's child.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween;
using com.branevia.manager;

namespace com.valnonex.mask
{
public class GUIContainerMask:GUIContainer
{
		public GUIContainer mask;
		public GUIContainer container;
	
		public GUIContainerMask(GUIContainer p_container)
		{
				container = p_container;
				container.x = 0F;
				container.y = 0F;
				mask = new GUIContainer();
				
				mask.AddChild(container);
				mask.hasMask = true;				
				AddChild(mask);
				
				
		}
		
		
}
}
