/*
 * Sets up a race track, or the podium scene for the track last raced when cenaPodium is set, then
 * mixes the per-car sounds on every race frame. Awake picks the track from GameManager.Track and
 * applies its lighting and fog. It then activates the track hierarchy through Ativar, which also
 * captures the pass points, brake points, start point and camera set by name, and configures each
 * car's model, grid slot, route and stats. The AudioSource array is used by index ranges: 0–3
 * engines, 4–7 brakes, 8–11 crashes, 12–15 water, 16 track music and 18–21 speed-up, while
 * FinishMusic uses 17 and 22.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.motion.tween;
using System;
using com.branevia.motion.tween.transition;

public class Level : MonoBehaviour {

    private AudioSource[] audios;

	public Car[] car;
	public static Transform[] cars;
	
	
	public float[] maxSpeed;
	public float[] grip;
	public float[] wheel;
	public float[] acceleration;
	public float[] brake;
	public float[] weight;
	Transform[] ways;
	Transform[] _brakePoints;
	Transform passPoints;
	Transform brakePoints;

	public Transform[] levels;
	public Camera[] cams;
	public StartAndEndRace startAndEndRace;

	/// <summary>
	/// The zero-based track index is shared across scenes; pudiumLevel keeps it so the podium scene
	/// reuses the same lighting.
	/// </summary>
	public static int level;

	public Transform velocimetros;
	public Speedometer velocimetro2;
	public HUD3D hud3D1;

	public int nLaps;
	public static int N_PLAYERS;
	Transform startPoint;
	public Color[] ambientLight;
	public Material[] skyBox;
	public Color[] fogcolor;
	public float[] fogDensity;
	public Renderer[] billboard;
	
	
	public AudioClip[] motores;
	public bool IAdificil;
	public static bool IAfoda;


	#region PODIUM SCENE
	public bool cenaPodium;
	public Transform podium;
	public static int pudiumLevel;

	public AudioClip[] musicas;
	public AudioClip[] batidas;
	public AudioListener audioListener;

	#endregion

	#region Start
	void Awake()
	{
		GameManager.ScreenControl = null;
		GameManager.ScreenControlPosGame = null;
		// The previous screens' references are dropped before the collection is forced.
		System.GC.Collect();

		if (!cenaPodium)
		{
			audios = GetComponents<AudioSource>();

			N_PLAYERS = 1;
			startAndEndRace.level = this;
			IAfoda = IAdificil;
			// Track is one-based, so Track 3 gives level 2.
			level = GameManager.Track - 1;
			pudiumLevel = level;
			GameManager.PistasConcluidas.Add(GameManager.Track);
			switch (GameManager.Qualidade)
			{
				case 1:
					QualitySettings.currentLevel = QualityLevel.Simple;
					break;
				case 2:
					QualitySettings.currentLevel = QualityLevel.Good;
					break;
				case 3:
					QualitySettings.currentLevel = QualityLevel.Beautiful;
					break;
			}
			// Levels 0–11 cycle through the four music clips, with level n playing musicas[n % 4];
			// any other level keeps the clip already set.
			switch (level)
			{
				case 0:
					audios[16].clip = musicas[0];
					break;
				case 1:
					audios[16].clip = musicas[1];
					break;
				case 2:
					audios[16].clip = musicas[2];
					break;
				case 3:
					audios[16].clip = musicas[3];
					break;
				case 4:
					audios[16].clip = musicas[0];
					break;
				case 5:
					audios[16].clip = musicas[1];
					break;
				case 6:
					audios[16].clip = musicas[2];
					break;
				case 7:
					audios[16].clip = musicas[3];
					break;
				case 8:
					audios[16].clip = musicas[0];
					break;
				case 9:
					audios[16].clip = musicas[1];
					break;
				case 10:
					audios[16].clip = musicas[2];
					break;
				case 11:
					audios[16].clip = musicas[3];
					break;
			}
			audios[16].Play();
		}
		else
		{
			level = pudiumLevel;
		}

		RenderSettings.ambientLight = ambientLight[level];
		RenderSettings.skybox = skyBox[level];
		RenderSettings.fogColor = fogcolor[level];
		RenderSettings.fogDensity = fogDensity[level];

		if (!cenaPodium)
		{
			for (int i = 0; i < car.Length; i++)
				switch (GameManager.users[i].Car)
				{
					case 1:
						car[i].carModel = 2;
						break;
					case 2:
						car[i].carModel = 1;
						break;
					case 3:
						car[i].carModel = 3;
						break;
					case 4:
						car[i].carModel = 0;
						break;
				}
			// A real second player turns on split screen. Otherwise camera 0 fills the screen and
			// car 1 is AI-driven.
			if (GameManager.users[1].isRealPlayer)
				N_PLAYERS = 2;
			else
				N_PLAYERS = 1;

			// Must run before the loops below, because it fills passPoints, brakePoints and
			// startPoint.
			Ativar(levels[level]);

			startAndEndRace.carro = car;

			if (N_PLAYERS == 1)
			{
				cams[0].rect = new Rect(0, 0, 1, 1);
				//MUDANCA DE POSICAO DO VELOCIMETRO
				hud3D1.y = -1f;
				cams[1].enabled = false;
				car[1].IA = true;
				velocimetros.localPosition = new Vector3(0, 0, -1);
				velocimetro2.enabled = false;
				billboard[1].renderer.enabled = false;
			}
			else
				car[1].IA = false;
		}
		else
		{
			Ativar(levels[level]);
		}
		if (!cenaPodium)
		{
			lastMarcha = new int[4];
			ways = new Transform[passPoints.GetChildCount()];
			for (int i = 0; i < passPoints.GetChildCount(); i++)
				ways[i] = passPoints.GetChild(i);
			
			_brakePoints = new Transform[brakePoints.GetChildCount()];
			for (int i = 0; i < brakePoints.GetChildCount(); i++)
				_brakePoints[i] = brakePoints.GetChild(i);
			
			
			cars = new Transform[car.Length];
			int[] gridSlot = new int[4];
			// Swaps grid slot 0 with a random slot k, so car 0 starts in slot k and car k starts
			// in slot 0.
			switch (UnityEngine.Random.Range(0, 4))
			{
				case 0:
					gridSlot[0] = 0; gridSlot[1] = 1; gridSlot[2] = 2; gridSlot[3] = 3;
					break;
				case 1:
					gridSlot[0] = 1; gridSlot[1] = 0; gridSlot[2] = 2; gridSlot[3] = 3;
					break;
				case 2:
					gridSlot[0] = 2; gridSlot[1] = 1; gridSlot[2] = 0; gridSlot[3] = 3;
					break;
				case 3:
					gridSlot[0] = 3; gridSlot[1] = 1; gridSlot[2] = 2; gridSlot[3] = 0;
					break;
				default:
					gridSlot[0] = 0; gridSlot[1] = 1; gridSlot[2] = 2; gridSlot[3] = 3;
					break;

			}
			for (int i = 0; i < car.Length; i++)
			{
				audios[i].clip = motores[car[i].carModel];
				// The slots spread along startPoint.right at -1.5, -0.5, 0.5 and 1.5 units; slot 2
				// gives -1.5 + 2 = 0.5.
				car[i].parentCar.position = startPoint.position - startPoint.right * 1.5f + startPoint.right * (float)gridSlot[i];
				car[i].childCar.localRotation = startPoint.localRotation;
				cars[i] = car[i].childCar;
				car[i].ways = ways;
				car[i].nLaps = nLaps;
				car[i].brakePoints = _brakePoints;
				
				// The stat tables are indexed by car model, not by car index.
				car[i].maxSpeed = maxSpeed[car[i].carModel] ;
				car[i].grip = grip[car[i].carModel];
				car[i].wheel = wheel[car[i].carModel];
				car[i].acceleration = acceleration[car[i].carModel];
				car[i].brake = brake[car[i].carModel] ;
				car[i].weight = weight[car[i].carModel];
			}
		}
		else
		{
			podium.position		= startPoint.position;
			podium.rotation		= startPoint.rotation;
		}
		
	}

	private void Ativar(Transform t)
	{
		// Activates t and its whole subtree depth-first. If a name repeats, the last node visited
		// with that name is the one kept.
		t.gameObject.active = true;
		if (t.name == "Brakes") 
			brakePoints	= t;
		else if (t.name == "Lombinhas") 
			passPoints	= t;
		else if (t.name == "startPoint")
			startPoint	= t;

		if (t.name == "cameras")
			startAndEndRace.camCollection = t;
		
		for (int i=0; i<t.GetChildCount(); i++)
			Ativar(t.GetChild(i));
	}
	#endregion
    #region Update
    //Sons dos motores
    private float acumulador = 0;
	int[] lastMarcha;
	void Update()
	{
        acumulador += Time.deltaTime;
        // Rerolls the difficulty every five seconds: with fewer than three completed tracks it's a
        // 1-in-2 chance, afterwards 2-in-3.
        if (acumulador > 5) {

            if (GameManager.PistasConcluidas.Count < 3) {
                IAfoda = UnityEngine.Random.Range(0, 2) == 0;
            }
            else {
                IAfoda = !(UnityEngine.Random.Range(0, 3) == 0) ;
            }

            acumulador = 0;
        }
        if (!cenaPodium)
        {
            // Som do motor do carro do Player


            #region CAR
            for (int i = 0; i < 4; i++)
            {
                int mySide = 0;
                if (N_PLAYERS == 2)
                {
                    // In split screen each car is heard from the nearer camera; otherwise camera 0
                    // is used.
                    mySide = GetNearestCamera(car[i].childCar, cams);
                }
                float proximity = 0; // quanto o som vai sair
                // Proximity falls off linearly in squared distance, reaching zero at 88 (about 9.4
                // units). A car 4 units away gives 16, so proximity is about 0.82.
                float dist = Vector3.SqrMagnitude(car[i].childCar.position - cams[mySide].transform.position);
                if (dist < 88)
                    proximity = 1 - dist / 88;

                if (lastMarcha[i] != car[i].marcha)
                { //mudou a marcha
                    // A gear change drops the pitch to .5, and it then eases back toward .5 +
                    // |speed|*.05, capped at 1.0; a speed of 6 gives a target of .8.
                    audios[i].pitch = .5f;
                }
                lastMarcha[i] = car[i].marcha;
                audios[i].pitch = Mathf.Lerp(audios[i].pitch, Mathf.Clamp(Mathf.Abs(car[i].currentSpeed) * .05f, 0f, .5f) + .5f, Time.deltaTime * 2);

                audios[i].volume = proximity * .25f;

                audios[i + 4].volume = Mathf.Lerp(audios[i + 4].volume, car[i].somFreio * proximity, Time.deltaTime * 5);

                audios[i + 8].volume = proximity * .2f;
                audios[i + 12].volume = proximity * .35f;
                audios[i + 18].volume = proximity * 1f;


                // Batida
                if (car[i].somBatida)
                {
                    // Picks crash clip 0 or 1 at random.
                    audios[i + 8].clip = batidas[UnityEngine.Random.Range(0, 2)];
                    audios[i + 8].Play();
                    car[i].somBatida = false;
                }

                // Água
                if (car[i].somAgua)
                {
                    audios[i + 12].Play();
                    car[i].somAgua = false;
                }
                if (car[i].speedUpSound)
                {
                    car[i].speedUpSound = false;
                    audios[i + 18].Play();
                }
            }


            // Each of the first 22 sources, music included, is disabled while its volume is below
            // .05 and re-enabled once it rises again, so distant cars go fully silent.
            for (int i = 0; i < 22; i++)
                if (audios[i].volume < .05f)
                    audios[i].enabled = false;
                else
                    audios[i].enabled = true;
            #endregion
        }
	}

    public void FinishMusic()
    {
        // The flag makes repeated calls do nothing.
        if (!finalSoundPlayed)
        {
            audios[17].Play();
            //MUSICA FINAL 
            audios[22].Play();
            ByteTween.Add<float>(audios[17], "volume", .52f, .1f, 3, LinearEase.Ease);
            // The last source in the array gets two tweens, one up to .52 and one later down to 0,
            // while the track music at 16 fades to 0.
            ByteTween.Add<float>(audios[audios.Length - 1], "volume", .52f, .5f, 0, LinearEase.Ease);
            ByteTween.Add<float>(audios[16], "volume", 0, .5f, 0, LinearEase.Ease);
            ByteTween.Add<float>(audios[audios.Length - 1], "volume", 0, .1f, 3, LinearEase.Ease);
            finalSoundPlayed = true;
        }
    }
    bool finalSoundPlayed;

    /// <summary>
    /// Returns the index of the nearest camera, or -1 if there is none.
    /// </summary>
    private int GetNearestCamera(Transform mine, Camera[] cameras)
    {
        float dist = float.PositiveInfinity;
        int result = -1;

        for (int i = 0; i < cameras.Length; i++)
        {
            // Squared distances keep the same ordering without a square root. Because the
            // comparison is strict, a tie keeps the earlier camera.
            float d = Vector3.SqrMagnitude(mine.position - cameras[i].transform.position);
            if (d < dist)
            {
                dist = d;
                result = i;
            }
        }
        return result;
    }

	#endregion

	void Start () {
	    if ( !cenaPodium)
        {
	        // The toolbar's constructor reads GameManager.BorderFullScreen, so it must be built
	        // before that border is removed and nulled below.
	        var iconsInGame = new IconsIngame();
	        iconsInGame.x = UnityEngine.Screen.width - 50;
	        iconsInGame.y = 10;
	        GUIStage.stage.AddChild(iconsInGame);
	    }
        
	    GameManager.Loader.Hide(false);

	    GameManager.BorderFullScreen.visible = false;
        GUIStage.stage.RemoveChild(GameManager.BorderFullScreen);
        GameManager.BorderFullScreen = null;
	}


}
