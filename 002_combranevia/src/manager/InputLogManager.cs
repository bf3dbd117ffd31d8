/*
 * Owns a static list of InputLog instances, one per Add, and steps each with Time.deltaTime
 * whenever Update is called. Add builds the log for the given input and subscribes the callback to
 * COMPLETE, START and UPDATE; Remove finds a log by reading its input field through reflection and
 * comparing it with the default equality comparer.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using com.branevia.events;
using com.branevia.system;
using com.branevia.input;
using com.branevia.system.collections.generic;

namespace com.branevia.manager
{
  public class InputLogManager {
    private static bool hasInitialized = false;
    private static XList<object> logList;

    private static void Initialize() {
      if(hasInitialized == true) return;
      hasInitialized = true;

      logList = new XList<object>(256);
    }

    public static void Add<T>(T p_input, InputLogEventHandler<T> p_callback) {
      if(InputLogManager.logList == null) InputLogManager.Initialize();

      InputLog<T> log = new InputLog<T>(p_input);
      log.AddListener(InputLogEventType.COMPLETE, p_callback);
      log.AddListener(InputLogEventType.START, p_callback);
      log.AddListener(InputLogEventType.UPDATE, p_callback);

      InputLogManager.logList.Add(log);
    }

    /// <summary>
    /// Only the first log with an equal input is removed; an input added twice keeps its second
    /// log.
    /// </summary>
    public static void Remove<T>(T p_input) {
      if(InputLogManager.logList == null) Initialize();

      int count = InputLogManager.logList.Count;

      for(int ix = 0; ix < count; ix++) {
        T target = Reflection.GetValue<T>(InputLogManager.logList[ix], "input");
        if(EqualityComparer<T>.Default.Equals(target, p_input)) { InputLogManager.logList.RemoveAt(ix); return; }
      }
    }

    /// <summary>
    /// hasInitialized must be cleared too, or Initialize would return early and leave logList null
    /// for the next Add.
    /// </summary>
    public static void RemoveAll() {
      if(InputLogManager.logList != null) {
        InputLogManager.hasInitialized = false;
        InputLogManager.logList.Clear();
        InputLogManager.logList = null;
      }
    }

    public static void Update() {
      if(InputLogManager.logList == null) return;

      int count = InputLogManager.logList.Count;
      if(count <= 0) return;

      float delta = Time.deltaTime;
      // Steps a copy, so a log removed by a callback during the pass shifts no other.
      object[] logs = InputLogManager.logList.ToArray();

      for(int ix = 0; ix < count; ix++) {
        // Logs of differing T are held as object, so Update is reached by reflection.
        if(logs[ix] != null && InputLogManager.logList.Contains(logs[ix])) { 
          Reflection.Invoke(logs[ix], "Update", new object[] { delta });
        }
      }
    }
  }
}
