/*
 * Wraps a Unity Animation component with a table from caller-chosen keys to clip settings, so
 * callers switch clips by key rather than by clip name. Register fills the table, and its longer
 * overloads also set the wrap mode and speed of the clip state on the component. Update
 * cross-fades to the keyed clip and records that key, which GetCurrent then reads. GetDuration,
 * GetNormalizedTime and SetSpeed look the key up and act on the matching clip state.
 */
using System.Collections.Generic;
using com.branevia.events;

using UnityEngine;

using Events = com.branevia.events;

namespace com.branevia.animation
{
  class AnimationManager { 
  }

  /// <summary>
  /// Clip name plus cross-fade settings; the shorter constructors default to a 0.3-second fade and
  /// PlayMode.StopSameLayer.
  /// </summary>
  public struct AnimationInfo {
    public string name;
    public float fadeTime;
    public PlayMode playMode;

    public AnimationInfo(string p_name) {
      this.name = p_name;
      this.fadeTime = 0.3f;
      this.playMode = PlayMode.StopSameLayer;
    }

    public AnimationInfo(string p_name, float p_fadeTime) {
      this.name = p_name;
      this.fadeTime = p_fadeTime;
      this.playMode = PlayMode.StopSameLayer;
    }

    public AnimationInfo(string p_name, float p_fadeTime, PlayMode p_mode) {
      this.name = p_name;
      this.fadeTime = p_fadeTime;
      this.playMode = p_mode;
    }
  }
  public class AnimationManager<TKey> {
    public Dictionary<TKey, AnimationInfo> animationTable;
    public Animation animation;
    public TKey key;

    private AnimationInfo nextAnimation;

    public AnimationManager(int p_size, Animation p_source) {
      animationTable = new Dictionary<TKey, AnimationInfo>(p_size);
      this.animation = p_source;
    }

    /// <summary>
    /// Only the first registration for a key is kept; a later call with the same key is silently
    /// ignored.
    /// </summary>
    public void Register(TKey p_key, AnimationInfo p_anim) {
      if(!animationTable.ContainsKey(p_key)) 
        animationTable.Add(p_key, p_anim);
    }

    /// <summary>
    /// Wrap mode and speed go to the clip of the entry already in the table, so for a duplicate key
    /// they change the first-registered clip, not p_anim.
    /// </summary>
    public void Register(TKey p_key, AnimationInfo p_anim, float p_speed, WrapMode p_wrapMode) {
      Register(p_key, p_anim);

      animation[animationTable[p_key].name].wrapMode = p_wrapMode;  
      animation[animationTable[p_key].name].speed = p_speed;      
    }  

    public void Register(TKey p_key, string p_anim, float p_speed, WrapMode p_wrapMode) {
      Register(p_key, new AnimationInfo(p_anim), p_speed, p_wrapMode);
    }

    /// <summary>
    /// An unregistered key throws KeyNotFoundException before key is changed, so GetCurrent still
    /// reports the previous clip.
    /// </summary>
    public void Update(TKey p_key) {
      
      nextAnimation = animationTable[p_key];

      animation.CrossFade(
        nextAnimation.name, 
        nextAnimation.fadeTime, 
        nextAnimation.playMode
      );

      key = p_key;
    }

    /// <summary>
    /// Playback time is length over speed: a 2-second clip at speed 0.5 lasts 4 seconds.
    /// </summary>
    public float GetDuration(TKey p_key) {
      return animation[animationTable[p_key].name].length / animation[animationTable[p_key].name].speed;
    }

    /// <summary>
    /// Reads the key set by the last Update; before any Update it looks up default(TKey).
    /// </summary>
    public string GetCurrent() {
      return animationTable[key].name;
    }

    public float GetNormalizedTime(TKey p_key) {
      return animation[animationTable[p_key].name].normalizedTime;
    }

    public void SetSpeed(TKey p_key, float p_speed) {
      animation[animationTable[p_key].name].speed = p_speed;
    }
  }
}
