// The start: the race scene "cena", built from the choices the menu left in GameManager.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Race()
        {
            List<string> cars = GameManager.users.ConvertAll(u => u.Car + (u.isRealPlayer ? " (player)" : ""));
            Player.print(string.Format("race: {0} player(s), difficulty {1}, track {2}, quality {3}, cars {4}",
                GameManager.NumPlayers, GameManager.Dificuldade, GameManager.Track, GameManager.Qualidade, string.Join(", ", cars)));
        }
    }
}
