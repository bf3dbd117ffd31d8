/*
 * A global input blocker. Setting LOCKED to true puts a transparent, stage-sized sprite on top of
 * the GUI stage, and setting it to false hides that sprite. The sprite is made once and reused.
 * While locked, a stage resize listener keeps it covering the whole stage and on top of the other
 * children.
 */
using System;
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;

namespace com.branevia.screen{
	
	public class ScreenLock{
		
		#region STATICMETHOD
		
		private static GUISprite _locker;
		public static bool LOCKED{
			get{
				return _locked;
			}
			set{
				_locked = value;
				
				if(_locked){
					
					if(_locker == null){
						Texture2D locker = new Texture2D(1,1);
						locker.SetPixel(0,0,Color.clear);
						locker.Apply();
						
						_locker = new GUISprite(locker);
						GUIStage.stage.AddChild(_locker);
						
						
					}else{
						// Removing and re-adding the sprite puts it after any children added since
						// the last lock.
						GUIStage.stage.RemoveChild(_locker);
						GUIStage.stage.AddChild(_locker);
					}
					
					GUIStage.stage.AddListener(GUIStageEventType.RESIZE,Resize);
					Resize(null);
					_locker.visible = true;
				}else{
					if(_locker != null){
						_locker.visible = false;
						GUIStage.stage.RemoveListener((int)GUIStageEventType.RESIZE,Resize);
					}
				}
			}
		}
		
		
		private static bool _locked = false;
		
		
		private static void Resize(GUIBaseEvent be){
			
			if(_locker != null){
				_locker.x = 0;
				_locker.y = 0;
				_locker.width = GUIStage.stage.width;
				_locker.height = GUIStage.stage.height;
				try{
			    	// This swaps the sprite into the last child index so it is drawn above
			    	// everything. Any exception is logged and not rethrown.
			    	GUIStage.stage.SwapChildrenAt(GUIStage.stage.childCount - 1,_locker.depth);
				}catch(Exception e){
					Debug.Log(e.GetBaseException());
				}
			}
			
			
		}
		#endregion
	}
}
