/*
 * Static tween engine: Add wraps a typed tween of a named property in a TweenNode and appends it
 * to one shared list, and Update, which the caller must run each frame, advances every node by
 * Time.deltaTime and drops those that report completion. While a node reports AWAKE, every other
 * node on the same target and property is passed to its tween's TweenOverlap. Finish, Cancel,
 * Pause and Unpause select nodes by target, compared by reference, and by property name, where an
 * empty name selects every property of that target.
 */
using System.Collections.Generic;
using com.branevia.events;
using com.branevia.system;
using com.branevia.system.collections.generic;

using UnityEngine;

using com.branevia.motion.tween.transition;

namespace com.branevia.motion.tween { 
  public class ByteTween {
    private static bool hasInitialized = false;
    private static XList<TweenNode> tweenList;

    private static void Initialize() {
      if(ByteTween.hasInitialized == true) return;
      ByteTween.hasInitialized = true;

      ByteTween.tweenList = new XList<TweenNode>(5000);
    }

    /// <summary>
    /// The current value is read only to pick the tween's type. When it is not a T, a tween of its
    /// runtime type is built by reflection with p_value converted by Convert.ChangeType, which
    /// throws if no conversion exists. A null target or null current value keeps Tween&lt;T&gt;.
    /// </summary>
    public static TweenNode Add<T>(object p_target, string p_property, T p_value, float p_duration, float p_delay, TransitionHandler p_transition) { 
      if(ByteTween.tweenList == null) ByteTween.Initialize();

      // The tween runs in the type of the property it animates, so an int literal can drive a
      // float property.
      object current    = p_target == null ? null : Reflection.GetValue<object>(p_target, p_property);
      ITweenable tween  = current == null || current is T ? new Tween<T>(p_value, p_transition)
        : (ITweenable)System.Activator.CreateInstance(typeof(Tween<>).MakeGenericType(current.GetType()), System.Convert.ChangeType(p_value, current.GetType()), p_transition);
      TweenNode node    = new TweenNode(tween, p_target, p_property, p_duration, p_delay);    

      ByteTween.tweenList.Add(node);

      return node;
    }

    public static void Finish(TweenNode p_node) {
      p_node.Finish();
    }

    public static void Finish(object p_target) {
      ByteTween.Finish(p_target, "");
    }

    /// <summary>
    /// Nodes stay in the list here; Update removes them once their isCompleted is set.
    /// </summary>
    public static void Finish(object p_target, string p_property) {
      if(ByteTween.tweenList == null) ByteTween.Initialize();  

      int count = ByteTween.tweenList.Count;

      for(int ix = 0; ix < count; ix++) {
        if(ByteTween.tweenList[ix].target == p_target) {
          if(ByteTween.tweenList[ix].property == p_property || p_property == "") {
            
            ByteTween.tweenList[ix].Finish();        
          }
        }
      }
    }

    public static void Cancel(TweenNode p_node) {
      p_node.Cancel();
    }

    public static void Cancel(object p_target) {
      ByteTween.Cancel(p_target, "");
    }

    public static void Cancel(object p_target, string p_property) {
      if(ByteTween.tweenList == null) ByteTween.Initialize();  

      int count = ByteTween.tweenList.Count;

      for(int ix = 0; ix < count; ix++) {
        if(ByteTween.tweenList[ix].target == p_target) {
          if(ByteTween.tweenList[ix].property == p_property || p_property == "") {

            ByteTween.tweenList[ix].Cancel();        
          }
        }
      }   
    }

    /// <summary>
    /// Unlike Cancel, drops every node from the list without calling Cancel on any of them.
    /// </summary>
    public static void CancelAll() {
      if(ByteTween.tweenList == null) ByteTween.Initialize();  

      ByteTween.tweenList.Clear();
    }

    public static void Pause(object p_target, string p_property) {
      if(ByteTween.tweenList == null) ByteTween.Initialize();  

      int count = ByteTween.tweenList.Count;

      for(int ix = 0; ix < count; ix++) {
        if(ByteTween.tweenList[ix].target == p_target) {
          if(ByteTween.tweenList[ix].property == p_property || p_property == "") {

            ByteTween.tweenList[ix].paused = true;        
          }
        }
      }   
    }

    public static void Pause(object p_target) {
      Pause(p_target, "");
    }

    public static void Unpause(object p_target, string p_property) {
      if(ByteTween.tweenList == null) ByteTween.Initialize();  

      int count = ByteTween.tweenList.Count;

      for(int ix = 0; ix < count; ix++) {
        if(ByteTween.tweenList[ix].target == p_target) {
          if(ByteTween.tweenList[ix].property == p_property || p_property == "") {

            ByteTween.tweenList[ix].paused = false;        
          }
        }
      }   
    }

    public static void Unpause(object p_target) {
      Unpause(p_target, "");
    }

    private static void CheckOverlap(TweenNode p_node) {
      int count = ByteTween.tweenList.Count;
      TweenNode node;

      for(int ix = 0; ix < count; ix++) {  
        node = ByteTween.tweenList[ix];

        if(node != p_node && node.target == p_node.target) {
          if(node.property == p_node.property) {
            // The node that has just woken is passed first and the other node on the same property
            // second.
            p_node.tween.TweenOverlap(p_node, node);
          } 
        }
      }  
    }

    /// <summary>
    /// count is read before the loop, so nodes added by callbacks during a pass first update on the
    /// next call.
    /// </summary>
    public static void Update() {
      if(ByteTween.tweenList == null) return;

      int count = ByteTween.tweenList.Count;
      if(count <= 0) return;

      float delta = Time.deltaTime;
      TweenNode node;

      for(int ix = 0; ix < count; ix++) {
        node = ByteTween.tweenList[ix];
        node.Update(delta);

        // Overlap is resolved only while the node reports AWAKE after this step's update.
        if(node.state == TweenEventType.AWAKE) { 
          ByteTween.CheckOverlap(node);
        }

        // ix and count step back after a removal so the index just vacated is visited again and
        // the loop stops at the shortened length.
        if(node.isCompleted) {
          ByteTween.tweenList.Remove(node);
          count--;
          ix--;
        }
      }
    }
  }
}
