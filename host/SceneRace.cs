// The start: the race scene "cena". A small closed test track for each of the twelve level
// indexes (only the chosen one is switched on by Level), four cars with their parts, the race
// managers, the cameras and the 3D HUD, with the fields the race's scripts read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The project's layers.</summary>
        const int CarLayer = 8, GroundLayer = 9, ObstacleLayer = 10, Hud1Layer = 12, Hud2Layer = 13;
        /// <summary>The track: a ring driven turning left, centre line radius R, half width W.</summary>
        const float R = 9f, W = 4f, CarHeight = 0.61f;

        /// <summary>
        /// Builds the race scene in dependency order: item and effect templates first, because
        /// every car rig takes them; then the twelve tracks, the four cars, the two split-screen
        /// cameras that follow cars 1 and 2, the 3D HUD, the start lights and the race manager; and
        /// last Level, which is handed nearly all of these.
        /// </summary>
        static void Race()
        {
            // Each user shows as its car, with " (player)" after it for a real player, so the line
            // tells human and computer drivers apart.
            List<string> cars = GameManager.users.ConvertAll(u => u.Car + (u.isRealPlayer ? " (player)" : ""));
            // The summary goes out through Player.print before any object of the scene exists, so
            // the output shows the settings the race started with.
            Player.print(string.Format("race: {0} player(s), difficulty {1}, track {2}, quality {3}, cars {4}",
                GameManager.NumPlayers, GameManager.Dificuldade, GameManager.Track, GameManager.Qualidade, string.Join(", ", cars)));
            // Names the five layer numbers the constants use; the masks below are built from the
            // same numbers by shifting, for example 1 << CarLayer is 256.
            LayerMask.names[CarLayer] = "car";
            LayerMask.names[GroundLayer] = "ground";
            LayerMask.names[ObstacleLayer] = "obstacle";
            LayerMask.names[Hud1Layer] = "hud1";
            LayerMask.names[Hud2Layer] = "hud2";

            Add<FrameworkManager>("FrameworkManager");
            // Templates for the two effects and the three items; the emitters are made with
            // emission off, and the items come from Pickup, so they share its kinematic body and
            // layer 0.
            GameObject explosion = Engine.Prefab(Emitter("explosion", null).gameObject);
            GameObject waterBlast = Engine.Prefab(Emitter("waterBlast", null).gameObject);
            GameObject plasma = Engine.Prefab(PlasmaBall());
            GameObject water = Engine.Prefab(Water());
            GameObject falseTire = Engine.Prefab(FalseTire());

            // All twelve tracks are built on the same spot, and Track switches each one off at its
            // end.
            Transform[] levels = new Transform[12];
            Camera[] trackCams = null;
            for (int i = 0; i < 12; i++) levels[i] = Track(i, out trackCams);

            // Cars get ids 1 to 4; CarRig makes cars 3 and 4 computer-driven and gives cars 1 and
            // 2 the two players' input names.
            Car[] car = new Car[4];
            for (int i = 0; i < 4; i++) car[i] = CarRig(i + 1, explosion, waterBlast, plasma, water, falseTire);

            Camera[] cams = { FollowCamera(1, car[0]), FollowCamera(2, car[1]) };
            // Viewport rects are in screen fractions: player 1's view is the top half (y from 0.5
            // to 1) and player 2's the bottom half.
            cams[0].rect = new Rect(0, 0.5f, 1, 0.5f);
            cams[1].rect = new Rect(0, 0, 1, 0.5f);

            // The HUD object carries its own camera for the 3D speedometers and the map, and later
            // the race's audio listener.
            GameObject hud = new GameObject("HUD");
            Camera hudCam = hud.AddComponent<Camera>();
            Transform speedometers = new GameObject("velocimetros").transform;
            speedometers.parent = hud.transform;
            // Speedometers for the two human cars; HUD3D sits on player 1's speedometer and is
            // given the HUD camera.
            Speedometer s1 = Speedometer(1, car[0], speedometers), s2 = Speedometer(2, car[1], speedometers);
            HUD3D hud3D = s1.gameObject.AddComponent<HUD3D>();
            hud3D.cam = hudCam;
            // The map node hangs 2 up and 5 ahead of the HUD root; CamMap gets the HUD camera and
            // the CENTER setting.
            CamMap map = Node("map", hud.transform, new Vector3(0, 2, 5), Quaternion.identity).gameObject.AddComponent<CamMap>();
            map.cam = hudCam;
            map.relativePos = RelativePos.CENTER;
            HudItem item1 = Add<HudItem>("HudItem1"), item2 = Add<HudItem>("HudItem2");
            item1.player = 1;
            item2.player = 2;

            StartAndEndRace start = Add<StartAndEndRace>("StartAndEndRace");
            // The start lights begin at y 1.5, half a screen above the top, and sinaleiraStartY
            // repeats that 1.5; player 0 puts them on layer 0, which neither follow camera culls,
            // so both halves see them.
            start.gt = GuiTexture("lights", "light_1", new Vector3(0.5f, 1.5f, 1), new Rect(-64, -32, 128, 64), 0);
            start.sinais = new[] { Assets.Texture("light_1"), Assets.Texture("light_2"), Assets.Texture("light_3"), Assets.Texture("light_4") };
            start.sinaleiraStartY = 1.5f;
            start.mainCamera1 = cams[0];
            start.mainCamera2 = cams[1];

            // Lap texts, places and banners for both halves of the screen, built over all four
            // cars.
            RaceManagerOf(car);

            Level level = Add<Level>("Level");
            // Twenty-three sound slots on Level, all set not to play on awake at first; they are
            // read back below as audios[0] to audios[22] and given roles by index.
            for (int i = 0; i < 23; i++) level.gameObject.AddComponent<AudioSource>().playOnAwake = false;
            level.car = car;
            // Per-index car stats, four entries each; for example index 1 has top speed 9.5,
            // acceleration 4.5 and weight 0.4, while index 2 has 8.5, 5.5 and 0.2.
            level.maxSpeed = new[] { 9f, 9.5f, 8.5f, 9f };
            level.grip = new[] { 8f, 8f, 8f, 8f };
            level.wheel = new[] { 26f, 26f, 26f, 26f };
            level.acceleration = new[] { 5f, 4.5f, 5.5f, 5f };
            level.brake = new[] { 2f, 2f, 2f, 2f };
            level.weight = new[] { 0.3f, 0.4f, 0.2f, 0.3f };
            level.levels = levels;
            level.cams = cams;
            level.startAndEndRace = start;
            level.velocimetros = speedometers;
            level.velocimetro2 = s2;
            level.hud3D1 = hud3D;
            level.nLaps = 2;
            // Fill puts one value in all twelve slots, so every level index gets the same light,
            // fog and sky; the sky is a single Material object shared by all twelve.
            level.ambientLight = Fill(12, Color.gray);
            level.skyBox = Fill(12, new Material("sky"));
            level.fogcolor = Fill(12, Color.white);
            level.fogDensity = Fill(12, 0.01f);
            // Two billboards at the scene root, each given one player's camera.
            level.billboard = new[] { Part("billboard1", null), Part("billboard2", null) };
            for (int i = 0; i < 2; i++) level.billboard[i].gameObject.AddComponent<Billboard>().cam = cams[i].transform;
            level.motores = new[] { Assets.Clip("engine_1"), Assets.Clip("engine_2"), Assets.Clip("engine_3"), Assets.Clip("engine_4") };
            level.musicas = new[] { Assets.Clip("race_music_1"), Assets.Clip("race_music_2"), Assets.Clip("race_music_3"), Assets.Clip("race_music_4") };
            level.batidas = new[] { Assets.Clip("crash_1"), Assets.Clip("crash_2") };
            // The listener sits on the HUD object, not on either follow camera.
            level.audioListener = hud.AddComponent<AudioListener>();
            // Slot roles by index: 0 to 3 loop and play on awake with no clip set here, 4 to 7
            // loop the brake clip, 12 to 15 hold splash, 16 loops, 17 holds finish, 18 to 21
            // speed_up and 22 the final music; indexing up to 22 needs all 23 sources added above.
            AudioSource[] audios = level.GetComponents<AudioSource>();
            for (int i = 0; i < 4; i++) { audios[i].loop = true; audios[i].playOnAwake = true; }
            for (int i = 4; i < 8; i++) { audios[i].clip = Assets.Clip("brake"); audios[i].loop = true; audios[i].playOnAwake = true; }
            for (int i = 12; i < 16; i++) audios[i].clip = Assets.Clip("splash");
            audios[17].clip = Assets.Clip("finish");
            for (int i = 18; i < 22; i++) audios[i].clip = Assets.Clip("speed_up");
            audios[22].clip = Assets.Clip("final_music");
            audios[16].loop = true;
        }

        /// <summary>A box the cars run through: its kinematic body keeps them from being pushed out
        /// of it, while they still touch it.</summary>
        static BoxCollider Pickup(string name, Transform parent, Vector3 position, Vector3 size, float yaw, string tag)
        {
            // Layer 0 keeps the box out of the car, ground and obstacle masks, which use layers 8
            // to 10.
            BoxCollider box = Box(name, parent, position, size, yaw, tag, 0);
            box.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            return box;
        }

        /// <summary>
        /// Returns n slots all holding value; n of 0 gives an empty array, and for a reference type
        /// every slot holds the same object.
        /// </summary>
        static T[] Fill<T>(int n, T value)
        {
            T[] a = new T[n];
            for (int i = 0; i < n; i++) a[i] = value;
            return a;
        }

        /// <summary>A box collider: position, size and yaw in degrees; tag and layer.</summary>
        static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, float yaw, string tag, int layer)
        {
            GameObject go = new GameObject(name);
            // With a null parent the object stays at the root, so the local position and rotation
            // below are its world ones.
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = position;
            // Yaw turns the box about the vertical axis only; when yaw comes from LookRotation of
            // the track direction, the size's z side runs along the track.
            go.transform.localRotation = Quaternion.Euler(0, yaw, 0);
            // A null tag leaves the object's default tag.
            if (tag != null) go.tag = tag;
            go.layer = layer;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = size;
            return box;
        }

        static Transform Node(string name, Transform parent, Vector3 position, Quaternion rotation)
        {
            // An empty object placed and turned relative to parent, or to the world when parent is
            // null.
            Transform t = new GameObject(name).transform;
            t.parent = parent;
            t.localPosition = position;
            t.localRotation = rotation;
            return t;
        }

        static Renderer Part(string name, Transform parent)
        {
            // A MeshRenderer on a fresh empty object at the parent's origin, with no mesh or
            // material set here; it stands for a model the scripts are handed.
            return Node(name, parent, Vector3.zero, Quaternion.identity).gameObject.AddComponent<MeshRenderer>();
        }

        static ParticleEmitter Emitter(string name, Transform parent)
        {
            ParticleEmitter e = Node(name, parent, Vector3.zero, Quaternion.identity).gameObject.AddComponent<ParticleEmitter>();
            // Emission is off, so the emitter shows nothing until a script turns it on.
            e.emit = false;
            return e;
        }

        /// <summary>The centre line at arc length s from the finish line, moved outward by offset,
        /// and the way forward there.</summary>
        static Vector3 CentreLine(float s, float offset, out Vector3 forward)
        {
            // The angle in radians is the arc length over R. Worked: s = 0 gives (0, 0, -9) facing
            // +x; s = Lap/4 gives (9, 0, 0) facing +z, so cars go from the south point toward the
            // east, turning left; a positive offset moves the point out to radius R + offset.
            float a = s / R;
            forward = new Vector3((float)Math.Cos(a), 0, (float)Math.Sin(a));
            // Negative s works too: the start uses s = -2, which gives about (-1.98, 0, -8.78),
            // two units before the finish line.
            return new Vector3((R + offset) * (float)Math.Sin(a), 0, -(R + offset) * (float)Math.Cos(a));
        }

        /// <summary>
        /// One lap of the centre line, about 56.55 for R = 9.
        /// </summary>
        static float Lap { get { return 2 * (float)Math.PI * R; } }

        /// <summary>One level: ground, walls, the path and the AI's points, the start, the
        /// trackside cameras, power-up boxes, a speed pad, and the off-road zone past a gap in the
        /// outer wall.</summary>
        static Transform Track(int index, out Camera[] cams)
        {
            Transform root = new GameObject("level" + (index + 1)).transform;
            // The ground is a 34 by 34 slab (2 × (9 + 4) + 8), one thick, with its top at y = 0,
            // on the ground layer that the cars' sensors look for.
            Box("ground", root, new Vector3(0, -0.5f, 0), new Vector3(2 * (R + W) + 8, 1, 2 * (R + W) + 8), 0, null, GroundLayer);
            // Walls on both sides; behind the outer one, the off-road zone, reached through a gap
            // in the wall that a car going straight on from the start runs into.
            int pieces = 36;
            // 36 pieces of 10 degrees each, about 1.571 of centre-line arc per piece.
            float step = Lap / pieces;
            for (int i = 0; i < pieces; i++)
            {
                Vector3 f;
                // Three rings: offset -5 is the inner wall at radius 4, 5 the outer wall at radius
                // 14, and 7 the off-road boxes at radius 16.
                foreach (float side in new[] { -W - 1f, W + 1f, W + 3f })
                {
                    Vector3 p = CentreLine(step * (i + 0.5f), side, out f);
                    // The length scales the centre-line step to the ring's radius and adds 0.3 so
                    // neighbours overlap: the outer wall gets 1.571 × 14 / 9 + 0.3, about 2.74,
                    // the inner wall about 1.0. Pieces are 2 thick and 1.2 high, set 0.6 up so
                    // they stand on y = 0.
                    Vector3 size = new Vector3(2f, 1.2f, step * (R + side) / R + 0.3f);
                    float yaw = Quaternion.LookRotation(f).eulerAngles.y;
                    // Outer pieces 4 to 6 are left out, a gap from 40 to 70 degrees of arc.
                    // Worked: a car leaving the start at (-1.98, -8.78) straight along +x meets
                    // radius 14 near x = 10.9, about 51 degrees round, inside the gap, and goes on
                    // to the off-road ring behind it.
                    if (side == W + 1f && i >= 4 && i <= 6) continue;
                    // The two walls are tagged obstacle on the obstacle layer; the outermost ring
                    // is tagged out on layer 0.
                    if (side < W + 2f) Box("wall", root, p + Vector3.up * 0.6f, size, yaw, "obstacle", ObstacleLayer);
                    else Box("out", root, p + Vector3.up * 0.6f, size, yaw, "out", 0);
                }
            }
            Transform path = Node("Path", root, Vector3.zero, Quaternion.identity);
            Transform ways = Node("Lombinhas", root, Vector3.zero, Quaternion.identity);
            Transform brakes = Node("Brakes", root, Vector3.zero, Quaternion.identity);
            // 24 points, 15 degrees (about 2.36 units) apart, each at car height 0.61 facing along
            // the track and numbered in driving order; every second one, 12 in all, also gets a
            // node 1.5 up under Lombinhas.
            int n = 24;
            for (int i = 0; i < n; i++)
            {
                Vector3 f;
                Vector3 p = CentreLine(Lap * i / n, 0, out f);
                Node("point" + i, path, p + Vector3.up * CarHeight, Quaternion.LookRotation(f)).gameObject.AddComponent<PathElement>().number = i;
                if (i % 2 == 0) Node("way" + i, ways, p + Vector3.up * 1.5f, Quaternion.LookRotation(f));
            }
            // Path is added only once all 24 points sit under it.
            path.gameObject.AddComponent<global::Path>();
            // Brake nodes at a quarter and three quarters of the lap, that is at (9, 1.5, 0) and
            // (-9, 1.5, 0).
            foreach (float s in new[] { Lap / 4, Lap * 3 / 4 })
            {
                Vector3 f;
                Node("brake", brakes, CentreLine(s, 0, out f) + Vector3.up * 1.5f, Quaternion.LookRotation(f));
            }
            Vector3 fs;
            Vector3 startAt = CentreLine(-2f, 0, out fs);
            Node("startPoint", root, startAt + Vector3.up * CarHeight, Quaternion.LookRotation(fs));

            Transform camRoot = Node("cameras", root, Vector3.zero, Quaternion.identity);
            // Eight trackside cameras, returned through cams: p1_camera01 to 04 in slots 0 to 3
            // and p2_camera01 to 04 in slots 4 to 7, each pair sharing one spot.
            cams = new Camera[8];
            for (int i = 0; i < 4; i++)
            {
                Vector3 f;
                // Offset -7 puts them at radius 2, inside the inner wall, 4 up, one at each
                // quarter of the lap.
                Vector3 p = CentreLine(Lap * i / 4, -(W + 3), out f) + Vector3.up * 4;
                cams[i] = Node("p1_camera" + (i + 1).ToString("00"), camRoot, p, Quaternion.identity).gameObject.AddComponent<Camera>();
                cams[4 + i] = Node("p2_camera" + (i + 1).ToString("00"), camRoot, p, Quaternion.identity).gameObject.AddComponent<Camera>();
                cams[i].gameObject.AddComponent<GUILayer>();
                cams[4 + i].gameObject.AddComponent<GUILayer>();
                cams[i].enabled = cams[4 + i].enabled = false;
            }

            // Ten power-up boxes: two rows, at 0.4 and 0.6 of the lap, of five across the track
            // from -3 to 3.
            foreach (float s in new[] { Lap * 0.4f, Lap * 0.6f })
                foreach (float side in new[] { -3f, -1.5f, 0f, 1.5f, 3f })
                {
                    Vector3 f;
                    // Each box is a Pickup tagged powerUP, 1.2 wide and 1 high, centred 0.5 up so
                    // it stands on the ground.
                    BoxCollider box = Pickup("powerUp", root, CentreLine(s, side, out f) + Vector3.up * 0.5f, new Vector3(1.2f, 1f, 1.2f), 0, "powerUP");
                    // Its PowerUp script gets the spinning box model and a return timer of 3.
                    PowerUp power = box.gameObject.AddComponent<PowerUp>();
                    power.tire = Part("box", box.transform);
                    Rotator spin = power.tire.gameObject.AddComponent<Rotator>();
                    spin.axis = Vector3.up;
                    spin.speed = 90;
                    power.returnTimer = 3;
                }
            Vector3 fp;
            // The speed pad spans the full 8-wide track and is 1 deep along it, thanks to the yaw
            // from the forward direction; it sits on the ground, 0.5 high, at 0.15 of the lap.
            Pickup("speedPad", root, CentreLine(Lap * 0.15f, 0, out fp) + Vector3.up * 0.25f, new Vector3(2 * W, 0.5f, 1), Quaternion.LookRotation(fp).eulerAngles.y, "speedUP");
            // The tracks all overlap, so each is switched off with all its children once built.
            root.gameObject.SetActiveRecursively(false);
            return root;
        }

        /// <summary>A car: the Car script on its root (moved by the race), a body that turns, the
        /// collider that meets walls, cars and items, the ground sensor, and the models and effects
        /// its scripts switch.</summary>
        static Car CarRig(int id, GameObject explosion, GameObject waterBlast, GameObject plasma, GameObject water, GameObject falseTire)
        {
            // The root takes Car, the Rigidbody and SetsManager; the body child holds the
            // collider, the models and the effects.
            GameObject root = new GameObject("car" + id);
            Transform body = Node("body", root.transform, Vector3.zero, Quaternion.identity);
            Car car = root.AddComponent<Car>();
            car.CarID = id;
            car.parentCar = root.transform;
            car.childCar = body;
            // Cars 3 and 4 are computer-driven; car 2 reads the input names ending in 2, and every
            // other car those ending in 1.
            car.IA = id > 2;
            string p = id == 2 ? "2" : "1";
            car.accelerationButton = "Accel" + p;
            car.brakeButton = "Brake" + p;
            car.rightButton = "right" + p;
            car.leftButton = "left" + p;
            car.useItem = "item" + p;
            // Masks by layer bit: cars 256, obstacles 1024.
            car.carMask = 1 << CarLayer;
            car.obstacleMask = 1 << ObstacleLayer;

            // The collider sits on the body, so it turns with the car, and carries the car tag and
            // layer.
            BoxCollider box = Box("collider", body, Vector3.zero, new Vector3(0.8f, 0.5f, 1.4f), 0, "car", CarLayer);
            root.AddComponent<Rigidbody>().useGravity = false;
            CarCollider collider = box.gameObject.AddComponent<CarCollider>();
            collider.road = root.transform;
            collider.impactParticles = explosion;
            car.carColider = collider;

            // The sensor looks 2 units down at the ground layer only; with the start point 0.61
            // above a ground top at 0, the ground is within range.
            RaySensor sensor = Node("sensor", root.transform, Vector3.zero, Quaternion.identity).gameObject.AddComponent<RaySensor>();
            sensor.dir = Vector3.down;
            sensor.range = 2;
            sensor.layerMask = 1 << GroundLayer;
            sensor.car = root.transform;
            car.raySensor = sensor;

            // Four models, each with four wheel parts; the first two wheels of each model are
            // listed again as its front wheels.
            SetsManager sets = root.AddComponent<SetsManager>();
            sets.car = car;
            sets.carBody = new Transform[4];
            Transform[][] wheels = new Transform[4][], front = new Transform[4][];
            for (int m = 0; m < 4; m++)
            {
                sets.carBody[m] = Part("model" + (m + 1), body).transform;
                wheels[m] = new Transform[4];
                for (int w = 0; w < 4; w++) wheels[m][w] = Part("wheel" + (m + 1) + "_" + w, body).transform;
                front[m] = new[] { wheels[m][0], wheels[m][1] };
            }
            sets.rodas1 = wheels[0]; sets.rodas2 = wheels[1]; sets.rodas3 = wheels[2]; sets.rodas4 = wheels[3];
            sets.frontWheel1 = front[0]; sets.frontWheel2 = front[1]; sets.frontWheel3 = front[2]; sets.frontWheel4 = front[3];

            // Sixteen light parts, the two shadows, and the map marker with one texture per car.
            car.farois = new Renderer[16];
            for (int i = 0; i < 16; i++) car.farois[i] = Part("light" + i, body);
            car.shadow = new[] { Part("shadow", root.transform).transform, Part("shadowBody", body).transform };
            car.mapIndicator = Part("mapIndicator", root.transform).transform;
            car.mapTextures = new Texture[] { Assets.Texture("map_car_1"), Assets.Texture("map_car_2"), Assets.Texture("map_car_3"), Assets.Texture("map_car_4") };
            // Two trails at the rear corners, 0.3 to each side, 0.5 down and 0.6 back.
            car.trails = new[] { Node("trailLeft", body, new Vector3(-0.3f, -0.5f, -0.6f), Quaternion.identity).gameObject.AddComponent<com.branevia.mesh.Trail>(),
                Node("trailRight", body, new Vector3(0.3f, -0.5f, -0.6f), Quaternion.identity).gameObject.AddComponent<com.branevia.mesh.Trail>() };
            car.shield = Node("shield", body, Vector3.zero, Quaternion.identity);
            for (int i = 0; i < 3; i++) Part("shield" + i, car.shield);
            car.shieldLight = Node("shieldLight", body, Vector3.zero, Quaternion.identity).gameObject.AddComponent<Light>();
            car.himProtectors = new Transform[4];
            // Four protectors on the root, each shrunk to zero scale.
            for (int i = 0; i < 4; i++)
            {
                car.himProtectors[i] = Node("protector" + i, root.transform, Vector3.zero, Quaternion.identity);
                car.himProtectors[i].localScale = Vector3.zero;
                Part("protectorModel", car.himProtectors[i]);
            }
            car.falseTireEffect = Node("falseTireEffect", body, Vector3.zero, Quaternion.identity);
            car.waterVortexEffect = Node("waterVortex", body, Vector3.zero, Quaternion.identity);
            car.lightiningParticles = Emitter("lightning", body);
            car.performanceParticles = Emitter("performance", body);
            car.smokeParticles = Emitter("smoke", body);
            car.smokeParticles2 = Emitter("smoke2", body);
            car.turboJet = new[] { Emitter("turboLeft", body), Emitter("turboRight", body) };
            // The templates from Race, the same five for every car.
            car.explosionPrefab = explosion;
            car.waterBlastPrefab = waterBlast;
            car.plasmaBall = plasma;
            car.water = water;
            car.falseTirePrefab = falseTire;
            return car;
        }

        static GameObject PlasmaBall()
        {
            // A 0.5 box tagged plasma with a life time of 4; its mask holds the ground and
            // obstacle bits, 512 + 1024 = 1536.
            BoxCollider box = Pickup("PlasmaBall", null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), 0, "plasma");
            PlasmaBall ball = box.gameObject.AddComponent<PlasmaBall>();
            ball.lifeTime = 4;
            ball.layerMask = (1 << GroundLayer) | (1 << ObstacleLayer);
            return box.gameObject;
        }

        static GameObject Water()
        {
            BoxCollider box = Pickup("Water", null, Vector3.zero, new Vector3(1.5f, 0.4f, 1.5f), 0, "water");
            // The 1.5 box is scaled by 0.3 across, so the puddle's collider measures about 0.45 by
            // 0.4 by 0.45.
            box.transform.localScale = new Vector3(0.3f, 1, 0.3f);
            WaterItem item = box.gameObject.AddComponent<WaterItem>();
            // It lasts 10 and carries the puddle model; its mask holds only the ground layer.
            item.duration = 10;
            item.childRenderer = Part("puddle", box.transform);
            item.layerMask = 1 << GroundLayer;
            return box.gameObject;
        }

        static GameObject FalseTire()
        {
            // A 0.5 box tagged falseTire with a tire model and no script.
            BoxCollider box = Pickup("FalseTire", null, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), 0, "falseTire");
            Part("tire", box.transform);
            return box.gameObject;
        }

        /// <summary>A player's camera: the follow view and the view from behind, switched by its
        /// button, with the icon that says which is on.</summary>
        static Camera FollowCamera(int player, Car car)
        {
            Camera cam = Add<Camera>("camera" + player);
            cam.gameObject.AddComponent<GUILayer>();
            // Each follow camera hides the other player's HUD layer: player 1's mask leaves out
            // layer 13, player 2's leaves out layer 12, and layer 0 stays seen by both.
            cam.cullingMask = ~(1 << (player == 1 ? Hud2Layer : Hud1Layer));
            IsometricCam iso = cam.gameObject.AddComponent<IsometricCam>();
            iso.car = car;
            iso.target = car.childCar;
            iso.relativeCamPosition = new Vector3[8];
            iso.relativeCarPosition = new Vector3[8];
            // One camera and target offset per 45-degree heading: 6 behind and 4 above the car,
            // looking 2 ahead, turned by the heading. Worked: i = 2 (90 degrees) puts the camera
            // at (-6, 4, 0) and the target at (2, 0, 0).
            for (int i = 0; i < 8; i++)
            {
                Quaternion heading = Quaternion.Euler(0, i * 45, 0);
                iso.relativeCamPosition[i] = heading * new Vector3(0, 4, -6);
                iso.relativeCarPosition[i] = heading * new Vector3(0, 0, 2);
            }
            iso.interpolationCameraSpeed = 3;
            iso.interpolationTargetSpeed = 3;
            TerceiraPessoa third = cam.gameObject.AddComponent<TerceiraPessoa>();
            third.target = car.childCar;
            third.car = car;
            third.thirdPersonCam = cam;
            // Within the 9.4 units at which Level still hears the car, as the follow view is.
            third.distance = 6;
            third.height = 3;
            // The third-person view starts off, so the isometric view is the one on, matching the
            // icon's first texture cam_iso.
            third.enabled = false;
            CamManager manager = cam.gameObject.AddComponent<CamManager>();
            manager.player = player;
            // The icon sits near the top left, 32 pixels square and hanging below its anchor; tx
            // lists the third-person texture before the isometric one.
            manager.gt = GuiTexture("camIcon" + player, "cam_iso", new Vector3(0.05f, 0.95f, 1), new Rect(0, -32, 32, 32), player);
            manager.tx = new Texture[] { Assets.Texture("cam_third"), Assets.Texture("cam_iso") };
            return cam;
        }

        /// <summary>A GUI texture, seen by one player's camera, or by both for player 0.</summary>
        static GUITexture GuiTexture(string name, string texture, Vector3 position, Rect inset, int player)
        {
            GUITexture t = Add<GUITexture>(name);
            // Player 1 goes on layer 12, player 2 on 13, any other value on 0; with the follow
            // cameras' culling, that shows it in one half or in both.
            t.gameObject.layer = player == 1 ? Hud1Layer : player == 2 ? Hud2Layer : 0;
            t.texture = Assets.Texture(texture);
            t.transform.position = position;
            // Zero scale leaves the pixel inset to set the texture's on-screen size and offset.
            t.transform.localScale = Vector3.zero;
            t.pixelInset = inset;
            return t;
        }

        static GUIText GuiText(string name, Vector3 position, TextAnchor anchor, int player)
        {
            GUIText t = Add<GUIText>(name);
            // Unlike GuiTexture, every player other than 1 goes on layer 13, so a text is seen by
            // one half only.
            t.gameObject.layer = player == 1 ? Hud1Layer : Hud2Layer;
            t.transform.position = position;
            t.font = Assets.FontOf("FrutigerLTStd-Black");
            t.anchor = anchor;
            return t;
        }

        /// <summary>Lap, lap time and race time, place, wrong way, last lap and finish, for each
        /// player's half of the screen.</summary>
        static void RaceManagerOf(Car[] cars)
        {
            // The race manager is handed all four cars and, per player, three texts, a place
            // texture and the last-lap, finish and wrong-way banners.
            RaceManager race = Add<RaceManager>("RaceManager");
            race.cars = cars;
            race.text1 = Texts(1);
            race.text2 = Texts(2);
            race.textures = new Texture[] { Assets.Texture("place_1"), Assets.Texture("place_2"), Assets.Texture("place_3"), Assets.Texture("place_4") };
            // The place textures start as place_4 at y 1.3, above the top of the screen.
            race.position1 = GuiTexture("place1", "place_4", new Vector3(0.5f, 1.3f, 2), new Rect(-17, -83, 97, 65), 1);
            race.position2 = GuiTexture("place2", "place_4", new Vector3(0.5f, 1.3f, 2), new Rect(-17, -83, 97, 65), 2);
            race.lastLapTexture1 = Banner("lastLap1", "last_lap", 0.6f, 1);
            race.lastLapTexture2 = Banner("lastLap2", "last_lap", 0.6f, 2);
            race.finishTexture1 = Banner("finish1", "finish", 0.6f, 1);
            race.finishTexture2 = Banner("finish2", "finish", 0.6f, 2);
            race.wrongWay = Banner("wrongWay1", "wrong_way", 0.4f, 1);
            race.wrongWay2 = Banner("wrongWay2", "wrong_way", 0.4f, 2);
        }

        static GUIText[] Texts(int player)
        {
            // Three texts at the top right, 0.05 apart, in the order lap, lap time, race time.
            return new[] { GuiText("lap" + player, new Vector3(0.95f, 0.97f, 2), TextAnchor.UpperRight, player),
                GuiText("lapTime" + player, new Vector3(0.95f, 0.92f, 2), TextAnchor.UpperRight, player),
                GuiText("raceTime" + player, new Vector3(0.95f, 0.87f, 2), TextAnchor.UpperRight, player) };
        }

        static GUITexture Banner(string name, string texture, float y, int player)
        {
            // Every banner is 300 by 60, centred on x 0.5.
            GUITexture t = GuiTexture(name, texture, new Vector3(0.5f, y, 3), new Rect(-150, -30, 300, 60), player);
            // Grey with alpha 0, so the banner shows nothing at first.
            t.color = new Color(0.5f, 0.5f, 0.5f, 0);
            return t;
        }

        /// <summary>A player's speedometer: the needle, gear, item icon and item name of each car
        /// model, the item animations, and its four sounds.</summary>
        static Speedometer Speedometer(int player, Car car, Transform parent)
        {
            // Player 1's speedometer sits 3 to the left, player 2's 3 to the right, both 2 down
            // and 5 ahead of the HUD object.
            Transform root = Node("speedometer" + player, parent, new Vector3(player == 1 ? -3 : 3, -2, 5), Quaternion.identity);
            Speedometer s = root.gameObject.AddComponent<Speedometer>();
            s.carro = car;
            s.cursors = new Transform[4];
            s.marcha = new Renderer[4];
            s.powerUpIcon = new Renderer[4];
            s.parents = new Renderer[4];
            // Per car model: a gauge with the needle, gear and item icon under it; the item icons
            // start off.
            for (int m = 0; m < 4; m++)
            {
                s.parents[m] = Part("gauge" + (m + 1), root);
                s.cursors[m] = Part("needle" + (m + 1), s.parents[m].transform).transform;
                s.marcha[m] = Part("gear" + (m + 1), s.parents[m].transform);
                s.powerUpIcon[m] = Part("item" + (m + 1), s.parents[m].transform);
                s.powerUpIcon[m].enabled = false;
            }
            s.marchaTextures = new Texture2D[24];
            // Six gear textures per model, 24 in all: slot i is gear_(i/6+1)_(i%6), so slot 13 is
            // gear_3_1.
            for (int i = 0; i < 24; i++) s.marchaTextures[i] = Assets.Texture("gear_" + (i / 6 + 1) + "_" + i % 6);
            s.powerUpTextures = new Texture2D[8];
            s.names = new Texture2D[8];
            // Eight item icons and eight item names, item_1 to item_8.
            for (int i = 0; i < 8; i++)
            {
                s.powerUpTextures[i] = Assets.Texture("item_" + (i + 1));
                s.names[i] = Assets.Texture("item_name_" + (i + 1));
            }
            // The item movies in order: spin in, spin, spin out and idle, drawn on their own
            // renderer parts below.
            s.anim = new[] { Assets.Movie("item_spin_in"), Assets.Movie("item_spin"), Assets.Movie("item_spin_out"), Assets.Movie("item_idle") };
            s.animRender = Part("itemAnim", root);
            s.nameAnim = Assets.Movie("item_name_flash");
            s.nameAnimRender = Part("itemNameFlash", root);
            s.nameRender = Part("itemName", root);
            // Four sound sources on the speedometer, added in this order, none playing on awake.
            foreach (string clip in new[] { "item_roll", "item_roll_loop", "item_used", "item_ready" })
            {
                AudioSource a = root.gameObject.AddComponent<AudioSource>();
                a.clip = Assets.Clip(clip);
                a.playOnAwake = false;
            }
            return s;
        }
    }
}
