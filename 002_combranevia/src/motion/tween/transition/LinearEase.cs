/*
 * Provides an identity easing function for tweens.
 */
using UnityEngine;

namespace com.branevia.motion.tween.transition {
	//----------------------------------------Class
	public class LinearEase {
		
		//---------------------------------Public
		public static TransitionHandler Ease = delegate(float p_r) {
			
			// Progress comes back unchanged, so 0.25 stays 0.25.
			return p_r;
		};

		//--------------------------Constructors
		public LinearEase() {
			
		}
	}
	//----------------------------------
}
