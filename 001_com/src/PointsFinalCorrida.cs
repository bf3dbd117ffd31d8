using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase que maneja los puntos de una escena a otra
/// </summary>
class PointsFinalCorrida : IComparer<PointsFinalCorrida> {
    /// <summary>
    /// Posición del usuario en la carrera
    /// </summary>
    public int Pos;
    /// <summary>
    /// Id del jugador
    /// </summary>
    public int User;
    /// <summary>
    /// Tiempo del jugador
    /// </summary>
    public float Time;
    /// <summary>
    /// Puntos de la carrera
    /// </summary>
    public int Pts;    

    /// <summary>
    /// Constructor del Objeto PointsFinalCorrida
    /// </summary>
    /// <param name="pos">posición del jugador</param>
    /// <param name="user">ID del jugador</param>
    /// <param name="time">Tiempo del jugador</param>
    /// <param name="pts">Puntos del jugador</param>
    public PointsFinalCorrida(int pos, int user, float time, int pts) 
    {
        Pos = pos;
        User = user;
        Time = time;
        Pts = pts;   
    }

    /// <summary>
    /// Metodo heredado de la interfaz IComparer, se utiliza para comparar puntajes de dos jugadores
    /// </summary>
    /// <param name="x">Puntos de un jugador</param>
    /// <param name="y">Puntos de un jugador</param>
    /// <returns></returns>
    public int Compare(PointsFinalCorrida x, PointsFinalCorrida y) 
    {
        // The order is inverted so that sorting gives the highest points first. For example, 10
        // against 7 returns -1 and puts 10 ahead.
        if(x.Pts>y.Pts)
            return -1;
        else if(x.Pts<y.Pts)
            return 1;
        // Equal points compare as equal, and neither time nor position breaks the tie.
        return 0;
    }

}
