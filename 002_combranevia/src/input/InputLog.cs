/*
 * Tracks the press, hold and release of one input, a key, a named button or a mouse button chosen
 * by T, and dispatches START, UPDATE and COMPLETE events. Update picks the polling method from T's
 * type name, so T must be string, KeyCode or int; for any other type it does nothing. Each step
 * advances elapsed, the log's own clock, which stamps downTime and upTime, while holdTime is
 * summed from the deltas; log packs the four timings into one Vector4.
 */
using System;

using UnityEngine;

using com.branevia.events;

namespace com.branevia.input
{
  public class InputLog<T> : EventDispatcher<InputLogEventType, InputLogEventHandler<T>> 
  {
    public InputLogEventType state;
    public T        input;
    public float    elapsed;
    
    /// <summary>
    /// Captured once per instance and compared in Update against "String", "KeyCode" and "Int32".
    /// </summary>
    private string  _typeName = typeof(T).Name;
    private bool    isDown;

    public float    upTime;
    public float    downTime;
    public float    holdTime;

    /// <summary>
    /// Zero while held, since a press sets upTime to downTime; after release it is the press length
    /// on the elapsed clock.
    /// </summary>
    public float    hitTime {   
                    get {
                      return upTime - downTime;
                    }
                }

    public Vector4  log  {
                        get {
                          return new Vector4(downTime, holdTime, upTime, hitTime);
                        }
                      }

    public InputLog() {
      elapsed = 0.0f;
      state = InputLogEventType.IDLE;
    }

    public InputLog(T p_input) {
      input = p_input;
      elapsed = 0.0f;
      state = InputLogEventType.IDLE;
    }

    public void Reset() {
      elapsed = 0;
      isDown = false;
      state = InputLogEventType.IDLE;
    }
    /// <summary>
    /// Unlike Reset it keeps elapsed running and zeroes the recorded press, so hitTime and holdTime
    /// read zero.
    /// </summary>
    public void Cancel() {
      isDown = false;
      upTime = elapsed;
      downTime = elapsed;
      holdTime = 0;
      state = InputLogEventType.IDLE;
    }

    public void ForceInputUp() {
      isDown = false;
      upTime = elapsed;
      state = InputLogEventType.COMPLETE;
      Dispatch(InputLogEventType.COMPLETE);
    }

     /// <summary>
     /// Release is handled before the hold step, so the release frame adds no hold time, and
     /// holding starts counting the frame after the press. With 0.1 steps, a press at elapsed 0
     /// released on the fourth step gives holdTime 0.2 and hitTime 0.3.
     /// </summary>
     private void UpdateKey(float p_dt) {
      KeyCode key = (KeyCode)(object)input;

      state = InputLogEventType.IDLE;

      if(Input.GetKeyUp(key) && isDown) {
        ForceInputUp();
      }

      if(isDown) {
        holdTime += p_dt;
        state = InputLogEventType.UPDATE;
        Dispatch(InputLogEventType.UPDATE);
      }

      if(Input.GetKeyDown(key)) {
        downTime = elapsed;
        upTime = elapsed;
        holdTime = 0.0f;    
        isDown = true;

        state = InputLogEventType.START;
        Dispatch(InputLogEventType.START);
      }

      elapsed += p_dt;
    }

    private void UpdateInput(float p_dt) {
      string input_name = (string)(object)input;

      state = InputLogEventType.IDLE;

      if(Input.GetButtonUp(input_name) && isDown) {
        ForceInputUp();
      }

      if(isDown) {
        holdTime += p_dt;
        state = InputLogEventType.UPDATE;
        Dispatch(InputLogEventType.UPDATE);
      }

      if(Input.GetButtonDown(input_name)) {
        downTime = elapsed;
        upTime = elapsed;
        holdTime = 0.0f;
        isDown = true;

        state = InputLogEventType.START;
        Dispatch(InputLogEventType.START);
      }

      elapsed += p_dt;
    }

    private void UpdateMouse(float p_dt) {
      int id = (int)(object)input;

      state = InputLogEventType.IDLE;
    
      if(Input.GetMouseButtonUp(id) && isDown) {
        ForceInputUp();
      }

      if(isDown) {
        holdTime += p_dt;
        state = InputLogEventType.UPDATE;
        Dispatch(InputLogEventType.UPDATE);
      }
    
      // Unlike the key and button paths, a mouse press is ignored until the log's clock passes one
      // second.
      if(Input.GetMouseButtonDown(id) && elapsed > 1.0f) {
        downTime = elapsed;
        upTime = elapsed;
        holdTime = 0.0f;
        isDown = true;

        state = InputLogEventType.START;
        Dispatch(InputLogEventType.START);
      }

      elapsed += p_dt;
    }

    public void Update(float p_dt) {

      if(_typeName == "String") {
        UpdateInput(p_dt);
        return; 
      } else if(_typeName == "KeyCode") {
        UpdateKey(p_dt);
        return;
      } else if(_typeName == "Int32") {
        UpdateMouse(p_dt);
        return;
      } 
    }

    public override string ToString() {
      if(typeof(T) == typeof(String)) return input + "> " + log.ToString();
      if(typeof(T) == typeof(KeyCode)) return "Key[" + input + "]> " + log.ToString();
      if(typeof(T) == typeof(Int32)) return "Mouse[" + input + "]> " + log.ToString();
      return "";
    }

    public override void Dispatch(InputLogEventType p_event, params object[] p_args) {
      InputLogEvent<T> evt = new InputLogEvent<T>(p_event, p_args);
      evt.target = this;

      base.Dispatch(evt);
    }
  }

  public class InputLog : InputLog<KeyCode> { }
}
