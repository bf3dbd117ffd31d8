/*
 * Keeps a static list of combos and steps each with Time.deltaTime whenever Update is called, so a
 * caller must run Update once per frame. Add subscribes one callback to all four combo events
 * before listing the combo; the list is created on the first Add or Remove and dropped by
 * RemoveAll.
 */
using System.Collections.Generic;

using UnityEngine;

using com.branevia.events;
using com.branevia.system;
using com.branevia.input;
using com.branevia.system.collections.generic;

namespace com.branevia.manager
{
  public class InputComboManager : MonoBehaviour {
    private static bool hasInitialized = false;
    private static XList<object> comboList;

    private static void Initialize() {
      if(hasInitialized == true) return;
      hasInitialized = true;

      comboList = new XList<object>(100);
    }

    public static void Add<T>(InputCombo<T> p_combo, InputComboEventHandler<T> p_callback) {
      if(InputComboManager.comboList == null) InputComboManager.Initialize();

      p_combo.AddListener(InputComboEventType.COMBO_MATCH, p_callback);
      p_combo.AddListener(InputComboEventType.COMBO_MISS, p_callback);
      p_combo.AddListener(InputComboEventType.COMBO_START, p_callback);
      p_combo.AddListener(InputComboEventType.COMBO_UPDATE, p_callback);

      InputComboManager.comboList.Add(p_combo);
    }

    public static void Remove<T>(InputCombo<T> p_combo) {
      if(InputComboManager.comboList == null) InputComboManager.Initialize();

      InputComboManager.comboList.Remove(p_combo);
    }

    /// <summary>
    /// hasInitialized must be cleared too, or Initialize would return early and leave comboList
    /// null for the next Add.
    /// </summary>
    public static void RemoveAll() {
      if(InputComboManager.comboList != null) {
        InputComboManager.hasInitialized = false;
        InputComboManager.comboList.Clear();
        InputComboManager.comboList = null;
      }
    }



    public static void Update() {
      if(InputComboManager.comboList == null) return;

      int count = InputComboManager.comboList.Count;
      if(count <= 0) return;

      float delta = Time.deltaTime;
      // Steps a copy, so a combo removed by a callback during the pass shifts no other.
      object[] combos = InputComboManager.comboList.ToArray();

      // The list holds combos of differing T as object, so Update is reached by reflection.
      for(int ix = 0; ix < count; ix++) {
        if(InputComboManager.comboList.Contains(combos[ix]))
          Reflection.Invoke(combos[ix], "Update", new object[] { delta });
      }
    }
  }
}
