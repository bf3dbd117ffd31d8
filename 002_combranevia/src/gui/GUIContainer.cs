/*
 * Keeps an ordered list of child GUI objects on top of the interactive base. A child's index is
 * both its depth and its draw order, because Draw renders the children in list order after the
 * container itself. Adding or removing a child dispatches ADDED or REMOVED on that child after the
 * list and the cached count change, and the swap methods reorder the list in place. path and
 * pathIndex walk up the parent chain, while maxScreenRect and bounding merge the screen rectangles
 * of visible descendants.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using com.branevia.events;
using com.branevia.display;
using com.branevia.motion.tween;
using com.branevia.system.collections.generic;

namespace com.branevia.gui {
	public class GUIContainer : GUIInteractiveObject { 

		//------------------------------Protected
		protected XList<GUIDisplayObject> 		childList;
		
		//--------------------------------Private
		private int 							_childCount;
		/// <summary>
		/// Every container shares this list: pathIndex clears and refills it, so a list returned
		/// earlier changes on the next pathIndex call from any container.
		/// </summary>
		private static XList<int>				_pathIndex;
		
		//-----------------------------Getters/Static
		protected static string defaultName {
			
			get {
				
				return "$GUIContainer" + instanceCount;
			}
		}

		/// <summary>
		/// Cached copy of childList.Count, refreshed by the add and remove methods; swaps leave it
		/// unchanged.
		/// </summary>
		public int childCount { 
			
			get { 
				
				return _childCount; 
			}
		}
		
		public virtual GUIDisplayObject this[int pos] {
			
			get 	{ 
				
				return childList[pos]; 
			}
		} 
		
		public virtual GUIDisplayObject this[string name] {
			
			// Searches linearly by name and returns the first match in depth order, or null when
			// no child has that name.
			get {
				
				for(int len = childList.Count, i = 0; i < len; i ++) {
					
					if(childList[i].name == name) {
						
						return childList[i];
					}
				}
				
				return null;
			}
		}
		
		public int depth {
			
			get {
				
				// Position in the parent's child list, or 0 for an object with no parent.
				if(parent != null) {

				return parent.childList.IndexOf(this);
				}
				
				return 0;
			}
			
			set {

				// Ignored without a parent or for a target at or past childCount; otherwise this
				// object trades places with the child already at the target index, so the other
				// children keep their positions.
				if(parent == null) return;
				if(value >= parent.childCount) return;

				parent.SwapChildrenAt(depth, value);
			}
		}
		
		public string path {
			
			get {
				
				GUIDisplayObject parent = this.parent;

				// Names are collected child-first and joined by '|', then split, reversed and
				// rejoined with '/': for b inside a inside root, 'b|a|root' becomes 'root/a/b'.
				string path = name;

				while(parent != null) {
					
					path += "|" + parent.name;
					parent = parent.parent;
				}

				string[] names = path.Split(new char[]{'|'});
				Array.Reverse(names);
				
				return String.Join("/", names);
			}
		}
		
		public XList<int> pathIndex {
			
			get {
				
				if(_pathIndex == null) {

					_pathIndex = new XList<int>(200);
				}
				
				GUIContainer parent = this.parent;
				
				int depth = this.depth;
				
				// Holds this object's depth, then each ancestor's depth walking upward; the
				// reverse puts the topmost ancestor first, so [2, 0, 1] becomes [1, 0, 2].
				_pathIndex.Clear();
				_pathIndex.Add(depth);

				while(parent != null) {

					_pathIndex.Add(parent.depth);
					parent = parent.parent;
				}
				
				_pathIndex.Reverse();
				
				return _pathIndex;
			}
		}
		
		//-----------------------------------------
		public virtual GUIDisplayObject AddChild(GUIDisplayObject p_child) {
			
			// parentSet is assigned before the list add, and ADDED fires last, so ADDED listeners
			// already find the child in childList with childCount updated.
			parentSet = p_child;
			
			childList.Add(p_child);
			
			_childCount = childList.Count;
			
			p_child.Dispatch(GUIEventType.ADDED);
			
			return p_child;
		}
		
		public virtual GUIDisplayObject RemoveChild(GUIDisplayObject p_child) {
			
			// A child that is not in the list returns null and dispatches nothing.
			if(childList.Remove(p_child)) {
				
				_childCount = childList.Count;
				
				p_child.Dispatch(GUIEventType.REMOVED);
				
				return p_child;
			}
			
			return null;
		}
		
		public virtual GUIDisplayObject RemoveChildAt(int p_depth) {
			
			GUIDisplayObject child = childList[p_depth];
			
			childList.RemoveAt(p_depth);
			
			_childCount = childList.Count;
			
			child.Dispatch(GUIEventType.REMOVED);
			
			return child;
		}
		
		public virtual void SwapChildren(GUIDisplayObject p_child0, GUIDisplayObject p_child1) {
			
			// Does nothing unless both objects are children of this container.
			int depth0 = childList.IndexOf(p_child0);
			
			if (depth0 < 0) {
				
				return;
			}
			
			int depth1 = childList.IndexOf(p_child1);
			
			if (depth1 < 0) {
				
				return;
			}
			
			SwapChildrenAt(depth0, depth1);
		}

		public virtual void SwapChildrenAt(int p_child0, int p_child1) {
			
			// Exchanges the two slots through a temporary; equal indices leave the list unchanged.
			GUIDisplayObject child = childList[p_child0];
			
			childList[p_child0] = childList[p_child1];
			
			childList[p_child1] = child;
		}

		//---------------------------------Getters
		public Rect maxScreenRect {
			
			get {
				
				int len = childCount;

				GUIDisplayObject child;
				// Starts from this container's own screenRect and widens it by each child that is
				// visible and has non-negative alpha, taking a child container's merged rectangle
				// recursively; an own rect spanning x 0..100 and a child spanning 80..150 give a
				// result 150 wide.
				Rect rect = screenRect, childRect;
				float minX = rect.xMin, maxX = rect.xMax, minY = rect.yMin, maxY = rect.yMax;

				for (int i = 0; i < len; i ++) {
					
					child = childList[i];

					if(child.alpha < 0 || !child.visible) {
						
						continue;
					}

					if(child is GUIContainer) {
						
						childRect = (child as GUIContainer).maxScreenRect;

					} else {
						
						childRect = child.screenRect;
					}
					
					minX = Mathf.Min(childRect.x, minX);
					maxX = Mathf.Max(childRect.x + childRect.width, maxX);
					minY = Mathf.Min(childRect.y, minY);
					maxY = Mathf.Max(childRect.y + childRect.height, maxY);
				}

				return new Rect(minX, minY, (maxX - minX), (maxY - minY));
			}
		}

		public virtual Rect bounding {

			get {

				float x, y, xMax, yMax;
                Vector2 p0, p1;

				// Uses the recursively merged screen area, so children reaching outside this
				// container's own rect enlarge the result.
				Rect maxRect = maxScreenRect;
				x = maxRect.x;
				y = maxRect.y;
				// The size comes from subtracting the converted corners.
				xMax = maxRect.xMax;
				yMax = maxRect.yMax;

				p0 = ScreenToLocal(new Vector2(x, y));
				p1 = ScreenToLocal(new Vector2(xMax, yMax));

				return new Rect(p0.x, p0.y, (p1.x - p0.x), (p1.y - p0.y));
			}
		}

		//---------------------------------Render
		protected override void Draw() {
			
			base.Draw();
			
			// Children render after the container in list order, so a higher depth draws later.
			for(int len = childList.Count, i = 0; i < len; i ++) {

				baseOnGUI(childList[i]);
			}
		}

		//---------------------------Constructor
		public GUIContainer() : this(defaultName) {}
		
		public GUIContainer(string p_name) : base(p_name) {
			
			childList = new XList<GUIDisplayObject>(100);

			_childCount = 0;
		}
	}
}
