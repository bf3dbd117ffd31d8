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

        /// <summary>The podium ("cena 2"): Level in its podium mode with the twelve tracks' scenery
        /// and light settings, the podium with a car model per place and car, the camera animation
        /// with its music, and the places shown as GUITextures.</summary>
        static void Podium()
        {
            Add<FrameworkManager>("FrameworkManager");
            Transform podium = new GameObject("Podium").transform;
            global::Podium p = podium.gameObject.AddComponent<global::Podium>();
            p.cars = Cars(podium, "first");
            p.cars2 = Cars(podium, "second");
            p.cars3 = Cars(podium, "third");

            Level level = Add<Level>("Level");
            level.cenaPodium = true;
            level.podium = podium;
            level.levels = new Transform[12];
            for (int i = 0; i < 12; i++)
            {
                level.levels[i] = Inactive("level" + (i + 1), null);
                Inactive("startPoint", level.levels[i]).position = new Vector3(0, 0, 100 * i);
            }
            level.ambientLight = new Color[12];
            level.skyBox = new Material[12];
            level.fogcolor = new Color[12];
            level.fogDensity = new float[12];

            FramePulator frames = Animated<FramePulator>("PodiumCamera", "musica_podium");
            frames.animName = "podium_anim";
            frames.anims = new AnimPart[0];
            HUDPodium hud = frames.gameObject.AddComponent<HUDPodium>();
            hud.player1 = frames.player1 = Hud("text_player_1", -1.5f, -240, 60);
            hud.pos1 = frames.pos1 = Hud("posicao1", 1.5f, -240, -40);
            hud.player2 = frames.player2 = Hud("text_player_2", -1.5f, 80, 60);
            hud.pos2 = frames.pos2 = Hud("posicao1", 1.5f, 80, -40);
            hud.congratulations = frames.congratulations = Hud("parabens", 1.5f, -150, 150);
            hud.congratulations2 = frames.congratulations2 = Hud("parabens", 1.5f, -150, 150);
            hud.pos = frames.pos = new Texture[] { Assets.Texture("posicao1"), Assets.Texture("posicao2"), Assets.Texture("posicao3"), Assets.Texture("posicao4") };
            frames.fundo = Fade();
        }

        /// <summary>Game over ("cenaGameOver"): the player's car model, the camera animation with its
        /// music, and the last place shown as GUITextures.</summary>
        static void GameOver()
        {
            Add<FrameworkManager>("FrameworkManager");
            global::GameOver over = Animated<global::GameOver>("GameOverCamera", "musica_game_over");
            over.cars = Cars(new GameObject("Cars").transform, "car");
            over.player1 = Hud("text_player_1", -1.5f, -80, 60);
            over.pos1 = Hud("posicao4", 1.5f, -80, -40);
            over.lastPos = Hud("text_ultimo_lugar", -1.5f, -150, 120);
            over.text = Hud("text_game_over", 1.5f, -150, -100);
            over.fundo = Fade();
        }

        /// <summary>A script on a camera, which draws the scene's GUI textures, with its animation
        /// and music.</summary>
        static T Animated<T>(string name, string music) where T : Component
        {
            T script = Add<T>(name);
            script.gameObject.AddComponent<Camera>();
            script.gameObject.AddComponent<GUILayer>();
            script.gameObject.AddComponent<Animation>();
            AudioSource audio = script.gameObject.AddComponent<AudioSource>();
            audio.clip = Assets.Clip(music);
            return script;
        }

        static Transform Inactive(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.active = false;
            go.transform.parent = parent;
            return go.transform;
        }

        /// <summary>Four car models, one for each car, hidden until chosen.</summary>
        static Transform[] Cars(Transform parent, string name)
        {
            Transform[] cars = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                cars[i] = Inactive(name + i, parent);
                cars[i].gameObject.AddComponent<MeshRenderer>();
            }
            return cars;
        }

        /// <summary>A GUITexture off screen at x (in screen widths), drawn at its own size offset
        /// from the screen's centre once it slides to 0.5.</summary>
        static GUITexture Hud(string texture, float x, float dx, float dy)
        {
            GUITexture t = Add<GUITexture>(texture);
            t.texture = Assets.Texture(texture);
            t.transform.position = new Vector3(x, 0.5f, 1);
            t.transform.localScale = Vector3.zero;
            t.pixelInset = new Rect(dx, dy, t.texture.width, t.texture.height);
            return t;
        }

        /// <summary>The full-screen fade behind the places, clear until the script darkens it.</summary>
        static GUITexture Fade()
        {
            GUITexture t = Add<GUITexture>("fundo");
            t.texture = Assets.Texture("blackBackground");
            t.transform.position = new Vector3(0, 0, -1);
            t.transform.localScale = Vector3.zero;
            t.color = Color.clear;
            return t;
        }
    }
}
