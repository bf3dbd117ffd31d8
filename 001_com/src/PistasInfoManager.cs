/*
 * Holds twelve static track-info objects shared by every instance of this component. The static
 * constructor creates each one with a Vector3 whose three components are equal, and the
 * component's Awake then attaches the Inspector-assigned prefab to each. The vectors exist before
 * any Awake runs, but PrefabPista stays unset until then.
 */
using UnityEngine;

/// <summary>
/// Maneja la información de las pistas
/// </summary>
internal class PistasInfoManager : MonoBehaviour {
    public static PistaInfoToDisplay Pista1, Pista2, Pista3, Pista4, Pista5, Pista6, Pista7, Pista8, Pista9, Pista10, Pista11, Pista12;               
    /// <summary>
    /// Static and shared like the twelve objects; nothing in this class assigns it.
    /// </summary>
    public static PistaInfoToDisplay actualSelect;

    /// <summary>
    /// Prefabs de las pistas
    /// </summary>
    public GameObject _pista1, _pista2, _pista3, _pista4, _pista5, _pista6, _pista7, _pista8, _pista9,
        _pista10, _pista11, _pista12;

    /// <summary>
    /// Metodo Static que inicializa los objetos de las pistas
    /// </summary>
    static PistasInfoManager()
    {                        
        // Values differ per track; for example, Pista3 gets 0.038 on every axis while Pista11 gets
        // 0.02.
        Pista1 = new PistaInfoToDisplay(new Vector3(0.03f, 0.03f, 0.03f));
        Pista2 = new PistaInfoToDisplay(new Vector3(0.03f, 0.03f, 0.03f));
        Pista3 = new PistaInfoToDisplay(new Vector3(0.038f, 0.038f, 0.038f));
        Pista4 = new PistaInfoToDisplay(new Vector3(0.033f, 0.033f, 0.033f));
        Pista5 = new PistaInfoToDisplay(new Vector3(0.03f, 0.03f, 0.03f));
        Pista6 = new PistaInfoToDisplay(new Vector3(0.042f, 0.042f, 0.042f));
        Pista7 = new PistaInfoToDisplay(new Vector3(0.033f, 0.033f, 0.033f));
        Pista8 = new PistaInfoToDisplay(new Vector3(0.03f, 0.03f, 0.03f));
        Pista9 = new PistaInfoToDisplay(new Vector3(0.022f, 0.022f, 0.022f));
        Pista10 = new PistaInfoToDisplay(new Vector3(0.027f, 0.027f, 0.027f));
        Pista11 = new PistaInfoToDisplay(new Vector3(0.02f, 0.02f, 0.02f));
        Pista12 = new PistaInfoToDisplay(new Vector3(0.036f, 0.036f, 0.036f));        
    }

    /// <summary>
    /// Metodo Awake
    /// </summary>
    public void Awake()
    {              
        //Se le asignan los prefabs a cada una de sus variables
        Pista1.PrefabPista = _pista1;
        // Because the targets are static, a second instance's Awake overwrites these prefabs, and
        // an empty Inspector slot sets PrefabPista to null.
        Pista2.PrefabPista = _pista2;
        Pista3.PrefabPista = _pista3;
        Pista4.PrefabPista = _pista4;
        Pista5.PrefabPista = _pista5;
        Pista6.PrefabPista = _pista6;
        Pista7.PrefabPista = _pista7;
        Pista8.PrefabPista = _pista8;
        Pista9.PrefabPista = _pista9;
        Pista10.PrefabPista = _pista10;
        Pista11.PrefabPista = _pista11;
        Pista12.PrefabPista = _pista12;        
    }
}
