// The start: the scenes the race hands over to. "interfacePosGame" offers the next track or, after
// the fourth, the score form; "cena 2" is the podium and "cenaGameOver" the game over, both back to
// "interfacePosGame".
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Between races: the GUI with its textures, fonts and music, the 3D track preview's
        /// camera and light, and the track models.</summary>
        static void PosGame()
        {
            Add<FrameworkManager>("FrameworkManager");
            RocknrollGUI gui = Add<RocknrollGUI>("RocknrollGUI");
            gui.assetList = AllTextures();
            gui.lightsCar = new[] { Add<Light>("TrackLight") };
            gui.camCar = Add<Camera>("CamCar");
            gui.assetsAudio = new[] { Assets.Clip("BRIMERA Game Tela Selecao T30 Op01 250110 16Bit") };
            Add<GUIFontLibrary>("GUIFontLibrary").assetList = AllFonts();
            PistasInfos(Add<PistasInfoManager>("PistasInfoManager"));
            Add<InterfacesPosGame>("InterfacesPosGame");
        }
    }
}
