/*
 * Drives one car's dashboard. Each frame it eases the needle toward the car's speed, swaps the
 * gear texture when the gear changes, steps the power-up animation through animControl and fades
 * the power-up name through showName. Start hides the dials of other car models. EventListener
 * reacts to changePowerUp and endPowerUp events suffixed with the car's ID.
 */
using UnityEngine;
using com.branevia.manager;

public class Speedometer : MonoBehaviour {
	
	AudioSource[] audios;
	
	public Transform[] cursors; 
	public Texture2D[] marchaTextures;	
	public Texture2D[] powerUpTextures;	

	//object 3D
	public Renderer[] marcha;
	public Renderer[] powerUpIcon;
	public Renderer[] parents;
	public MovieTexture[] anim;
	public Renderer animRender;
	public MovieTexture nameAnim;
	public Renderer nameAnimRender;
	public Renderer nameRender;
	public Texture2D[] names;
	public Car carro;


	//Var auxiliares
	private int marchaAtual;
	private int marchaAnterior;

	private bool endAnim;
	/// <summary>
	/// 0 idle, 1 pick-up intro playing, 2 pick-up loop, 3 hit intro playing, 4 hit loop until
	/// endAnim is set.
	/// </summary>
	private int animControl;
	
	/// <summary>
	/// 0 hidden, 1 fading in, 2 holding for nameDelay, 3 fading out.
	/// </summary>
	private int showName;
	private float nameDelay;



	
	// Update is called once per frame
	void Update () {
		// Needle angle is (speed - 9) clamped to [-9, 10], times 15 degrees: speed 0 gives -135, 9
		// gives 0, and 19 or more gives 150.
		if(carro.CarID == 1)
			cursors[carro.carModel].localRotation = Quaternion.Slerp(cursors[carro.carModel].localRotation, Quaternion.Euler(Vector3.forward * Mathf.Clamp(Car.Car1Speed - 9, -9, 10) * 15), Time.deltaTime * 5f);
		else
			cursors[carro.carModel].localRotation = Quaternion.Slerp(cursors[carro.carModel].localRotation, Quaternion.Euler(Vector3.forward * Mathf.Clamp(Car.Car2Speed - 9, -9, 10) * 15), Time.deltaTime * 5f);

		//Marcha
		marchaAtual = carro.marcha;
		if(marchaAnterior != marchaAtual)
		{
			// Six gear textures per car model; e.g. gear 2 on model 1 uses index 8.
			marcha[carro.carModel].material.mainTexture = marchaTextures[marchaAtual + 6*carro.carModel];
			marchaAnterior = marchaAtual;		
		}

		//Controle do PowerUp
		//Intro para Loop
		if(!anim[0].isPlaying && animControl == 1)
		{
			// The intro clip has finished, so this switches to the looping clip and its sound.
			animRender.material.mainTexture = anim[1];
			anim[0].Stop();
			anim[1].loop = true;
			anim[1].Play();
			animControl = 2;
			
			//Som
			audios[1].Play();
		}
		
		//Fim
		if(!anim[2].isPlaying && animControl == 3)
		{
			// The hit intro has finished, so anim[3] loops until endPowerUp sets endAnim.
			anim[2].Stop();
			anim[3].loop = true;
			anim[3].Play();			
			animRender.material.mainTexture = anim[3];
			animRender.enabled = true;
			animControl = 4;
			//Som
			audios[3].Play();
		}
		
		//Fim
		if(animControl == 4 && endAnim == true)
		{
			anim[0].Stop();
			anim[2].Stop();
			animControl = 0;
			animRender.enabled = false;
			endAnim = false;
			//Som
			audios[3].Stop();
		}
		
		//Show NamePowerUp
		if(!nameAnim.isPlaying && nameAnimRender.enabled == true && showName == 0)
		{
			nameAnim.Stop();
			nameAnimRender.enabled = false;
		}
		
		//Delay
		if(showName == 1)
		{
			Color curColor = nameRender.material.GetColor("_Color");
			if(curColor.a < 1)
			{
				// The fade rate is 3 per second, so a full fade in or out takes about a third of a
				// second.
				curColor.a += Time.deltaTime*3;
			}
			else 
			{
				curColor.a = 1;
				nameDelay = 1.5f;
				showName = 2;
			}
			nameRender.material.SetColor("_Color", curColor);
		}
		else if(showName == 2)
		{
			if(nameDelay > 0)
				nameDelay -= Time.deltaTime;
			else
				showName = 3;
		}
		else if(showName == 3)
		{
			Color curColor = nameRender.material.GetColor("_Color");
			if(curColor.a > 0)
			{
				curColor.a -= Time.deltaTime*3;
			}
			else 
			{
				curColor.a = 0;
				showName = 0;
			}
			nameRender.material.SetColor("_Color", curColor);
		}
	}
	
	void Start()
	{
		EventManager.AddListener(EventListener, "changePowerUp");
		
		nameAnimRender.material.mainTexture = nameAnim;
		
		audios = GetComponents<AudioSource>();
		
		//Renders
		for(int i = 0; i < parents.Length; i++)
		{
			if(i != carro.carModel)
			{
				parents[i].enabled = false;
				Transform parentTran = parents[i].transform;
				for(int j = 0; j < parentTran.childCount; j++)
				{
					parentTran.GetChild(j).renderer.enabled = false;
				}
			}
		}
		
		animRender.enabled = false;
		 
		// Set to 5 so that the first Update swaps the gear texture, unless the car's gear is
		// already 5.
		marchaAnterior = 5;
	}
	
	public void EventListener(string p_context, string p_event, params object[] p_param)
	{
		//Spin PowerUp
		if(p_event == "changePowerUp" + carro.CarID)
		{
			// Parameter 0 is the hit case; any other value n picks from names and powerUpTextures
			// at index n-1.
			if((int)p_param[0] == 0) //HIT FRASCO PRETO
			{
				powerUpIcon[carro.carModel].enabled = false;
				
				animRender.material.mainTexture = anim[2];		
				anim[2].Play();
				animRender.enabled = true;
				animControl = 3;
				
				//Som
				audios[2].Play();
				audios[1].Stop();
			}
			else //HIT ESFERA VERMELHA
			{				
				audios[0].Play();
				audios[1].Stop();
				audios[3].Stop();
				anim[0].Play();
				animRender.material.mainTexture = anim[0];
				animRender.enabled = true;
				
				nameAnim.Play();
				nameAnimRender.enabled = true;
				
				animControl = 1;
				
				//Name powerUp
				nameRender.material.mainTexture = names[(int)p_param[0]-1];
				showName = 1;
				
				//POWERUP Texture
				powerUpIcon[carro.carModel].enabled = true;
				powerUpIcon[carro.carModel].material.mainTexture = powerUpTextures[(int)p_param[0]-1];
			}
		}
		
		// End events only set endAnim; Update stops the loop once the animation reaches state 4.
		if(p_event == "endPowerUp" + carro.CarID)
		{
			endAnim = true;
		}
	}
}
