/*
 * Declares MonoObject as an empty subclass of Unity's GameObject.
 */
using UnityEngine;


namespace com.branevia.display
{
	public class MonoObject : GameObject
    {
	}
}
