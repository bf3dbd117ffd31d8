/*
 * Detects key combos: each frame Update takes at most one newly pressed watched key, queues it in
 * a bounded buffer and checks the buffer against the registered patterns, dispatching events to
 * listeners. A full match fires COMBO_MATCH and clears the buffer; if no pattern matches before
 * flushTime runs out, COMBO_MISS fires and the buffer is cleared. COMBO_START fires on the first
 * key of a new sequence and COMBO_UPDATE on each key queued. After a match, match holds the
 * matched pattern's key for the listeners to read.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using com.branevia.events;
using com.branevia.system.collections.generic;

namespace com.branevia.input
{
  class InputCombo { }

  public class InputCombo<T> : EventDispatcher<InputComboEventType, InputComboEventHandler<T>> {
    public List<KeyCode> comboKey;
    public Dictionary<T, KeyCode[]> patternTable;
    public XQueue<KeyCode> buffer;
    public float flushTime;
    public float tolerance;
    public T match;
    public int keyCount;
    public KeyCode lastPressed;

    private float elapsed;

    /// <summary>
    /// p_key_count caps the buffer; further presses are dropped until the buffer clears.
    /// </summary>
    public InputCombo(float p_flush_time, float p_tolerance, int p_key_count, params KeyCode[] p_combo_keys) {
      int count = p_combo_keys.Length;

      comboKey = new List<KeyCode>(count);
      buffer = new XQueue<KeyCode>(p_key_count);
      patternTable = new Dictionary<T, KeyCode[]>(100);

      for(int ix = 0; ix < count; ix++) {
        comboKey.Add(p_combo_keys[ix]);
      }

      flushTime = p_flush_time;
      tolerance = p_tolerance;
      keyCount = p_key_count;
      elapsed = 0;
    }

    public void AddCombo(T p_type, KeyCode[] p_key_list) {
      // Assigning by key replaces any pattern already registered for p_type.
      patternTable[p_type] = p_key_list;
    }

    public void RemoveCombo(T p_type) {
      patternTable.Remove(p_type);
    }

    /// <summary>
    /// Returns the first watched key, in comboKey order, that went down this frame.
    /// </summary>
    private KeyCode KeyDown() {
      int count = comboKey.Count;

      for(int ix = 0; ix < count; ix++) {
        if(Input.GetKeyDown(comboKey[ix])) return comboKey[ix];
      }

      return KeyCode.None;
    }

    private KeyCode KeyUp() {
      int count = comboKey.Count;   

      for(int ix = 0; ix < count; ix++) {
        if(Input.GetKeyUp(comboKey[ix])) return comboKey[ix];
      }

      return KeyCode.None;
    }

    /// <summary>
    /// A pattern matches only when it agrees with the buffer at every position and has the same
    /// length: match_counter starts at the pattern length, drops for each equal position and rises
    /// for each buffered key past the pattern's end. For pattern A,B: buffer A,B gives 0, a match;
    /// buffer A gives 1; buffer A,B,C gives 1. The first match in dictionary order wins.
    /// </summary>
    private bool ValidatePattern() {
      int count = 0;    
      int match_counter = 0;      

      match = default(T);

      foreach(var data in patternTable) {

        KeyCode[] pattern = data.Value;
        count = buffer.Count;
        match_counter = pattern.Length;

        for(int ix = 0; ix < count; ix++) {
          if(ix >= pattern.Length) { match_counter += 1; continue; } 
          if(pattern[ix] == buffer[ix]) match_counter--;
        }

        if(match_counter == 0) {
          match = data.Key;

          return true;
        }
      }

      return false;
    }

    public void Update(float p_dt) {
      KeyCode down = KeyDown();

      if(down != KeyCode.None) {

        if(buffer.Count == 0) Dispatch(InputComboEventType.COMBO_START);
        if(buffer.Count < keyCount) {

          lastPressed = down;

          buffer.Enqueue(down);
          Dispatch(InputComboEventType.COMBO_UPDATE);
        }
      } 

      if(buffer.Count > 0) {
        if(ValidatePattern()) {

          Dispatch(InputComboEventType.COMBO_MATCH);

          buffer.Clear();  
          lastPressed = KeyCode.None;
          elapsed = 0;

        } else {
          // elapsed is only reset when the buffer is emptied, so the flush timer runs from the
          // first unmatched key, not the last.
          elapsed += p_dt;

          if(elapsed >= flushTime) {
            if(buffer.Count > 0) Dispatch(InputComboEventType.COMBO_MISS);
            buffer.Clear();
            lastPressed = KeyCode.None;
            elapsed = 0;
         }
        }

      } else {
        elapsed = 0;
      }
    }

    public override void Dispatch(InputComboEventType p_event, params object[] p_args) {
      InputComboEvent<T> evt = new InputComboEvent<T>(p_event, p_args);
      evt.target = this;

      base.Dispatch(evt);
    }

  }
}
