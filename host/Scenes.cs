// The start: each scene's objects, built in code by the name the game loads, with the
// inspector-set fields its scripts read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The scenes in build order: "loading" is index 0.</summary>
        public static readonly string[] names = { "loading", "interface", "cena", "interfacePosGame", "cena 2", "cenaGameOver" };

        public static void Build(string name)
        {
            switch (name)
            {
                case "loading": Loading(); break;
                case "interface": Interface(); break;
                case "cena": Race(); break;
                case "interfacePosGame": PosGame(); break;
                case "cena 2": Podium(); break;
                case "cenaGameOver": GameOver(); break;
                default: Player.print("scene not built: " + name); break;
            }
        }

        static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

        static Texture2D[] AllTextures() { return new List<Texture2D>(Assets.textures.Values).ToArray(); }

        static Font[] AllFonts() { return new List<Font>(Assets.fonts.Values).ToArray(); }

        /// <summary>A blank model: a box with a renderer, kept as a prefab.</summary>
        static GameObject Model(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<MeshRenderer>();
            return Engine.Prefab(go);
        }

        static void Loading()
        {
            Add<Loader>("Loader");
            Add<Camera>("Main Camera");
        }

        /// <summary>The menu: the GUI, its textures, fonts and music, the cameras of the 3D
        /// preview and the car and track models it shows.</summary>
        static void Interface()
        {
            Add<FrameworkManager>("FrameworkManager");
            Camera main = Add<Camera>("Main Camera");
            Camera camCar = Add<Camera>("CamCar");
            Transform target = new GameObject("PreviewTarget").transform;
            camCar.gameObject.AddComponent<CamControl>().target = target;
            Light light = Add<Light>("CarLight");

            RocknrollGUI gui = Add<RocknrollGUI>("RocknrollGUI");
            gui.assetList = AllTextures();
            gui.lightsCar = new[] { light };
            gui.camCar = camCar;
            gui.mainCamera = main;
            gui.assetsAudio = new[] { Assets.Clip("BRIMERA Game Tela Selecao T30 Op01 250110 16Bit") };

            Add<GUIFontLibrary>("GUIFontLibrary").assetList = AllFonts();

            CarsInfoManager cars = Add<CarsInfoManager>("CarsInfoManager");
            cars._car1 = Model("car1");
            cars._car2 = Model("car2");
            cars._car3 = Model("car3");
            cars._car4 = Model("car4");

            PistasInfos(Add<PistasInfoManager>("PistasInfoManager"));
            Add<RotateObject>("RotateObject");
            Add<Interfaces>("Interfaces");
        }

        static void PistasInfos(PistasInfoManager p)
        {
            p._pista1 = Model("pista1"); p._pista2 = Model("pista2"); p._pista3 = Model("pista3");
            p._pista4 = Model("pista4"); p._pista5 = Model("pista5"); p._pista6 = Model("pista6");
            p._pista7 = Model("pista7"); p._pista8 = Model("pista8"); p._pista9 = Model("pista9");
            p._pista10 = Model("pista10"); p._pista11 = Model("pista11"); p._pista12 = Model("pista12");
        }
    }
}
