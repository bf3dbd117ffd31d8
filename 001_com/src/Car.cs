/*
 * Drives one race car each frame, steered either by player buttons or by a simple AI that follows
 * the track path. Update finds the nearest path point and fills five input flags. It then runs, in
 * a fixed order, power-up pickup and timers, item use, collision response, acceleration and slope
 * friction, ground snapping and gravity, steering, and lap tracking. The methods share private
 * fields: speed and dir set how far parentCar moves, backDir and rotateImpact carry the knock-back
 * from a hit, and a group of timers gates each power-up effect. The CarCollider in carColider
 * reports contacts through v, tagName and the powerUP, powerDown and roadOut flags, which this
 * script reads and then clears.
 */
using UnityEngine;
using com.branevia.motion.tween; //Package para tween.
using com.branevia.motion.tween.transition;
using com.branevia.manager;
using com.branevia.system; //Package para o Timer.
using com.branevia.mesh;

/// <summary>
/// Start must run before Update, because it caches thisTransform, allocates lapTime and sets
/// _maxSpeed, all of which Update's helpers rely on.
/// </summary>
public class Car : MonoBehaviour
{
	//Variáveis controladas pelo código do jogo
	public int CarID;

	public Trail[] trails;
	/// <summary>
	/// Knock-back vector from the last hit. CarCrash moves the car along it and decays it, and
	/// while its squared length is above 0.1, Accelerate sets accel to zero so dir stops turning
	/// toward the nose.
	/// </summary>
	public Vector3 backDir;
	/// <summary>
	/// Copied from idpoint at the end of RoadOut each frame.
	/// </summary>
	public int atualpahpoint;
	private bool onGround;
	public Transform[] shadow;
	public Transform[] ways;
	public Transform[] brakePoints;
	private bool _carColliding;
	public int carModel;
	public int nLaps;	
	public Transform mapIndicator;
	public Texture[] mapTextures;
	/// <summary>
	/// Indexed as carModel*4+i, four lights per model; Start walks 16 entries, so the array needs
	/// at least 16 renderers. For example, carModel 2 uses entries 8 to 11.
	/// </summary>
	public Renderer[] farois;
	public Renderer[] renderers;

	public float maxSpeed;
	public float grip;
	public float wheel;
	public float acceleration;
	public float brake;
	public float weight;
	public string accelerationButton;
	public string brakeButton;
	public string rightButton;
	public string leftButton;
	public string useItem;

	/// <summary>
	/// Effective speed cap used by Accelerate. A speed boost raises it to maxSpeed+4, and
	/// PowerUPTimer eases it back toward maxSpeed once the boost ends.
	/// </summary>
	private float _maxSpeed;
	/// <summary>
	/// Fall rate while airborne; Fall drops the car by gravity squared per second, so the descent
	/// speeds up over time.
	/// </summary>
	private float gravity;

	/// <summary>
	/// Direction of travel. It lags behind childCar.forward at a rate of grip*accel, which produces
	/// sliding.
	/// </summary>
	private Vector3 dir;
	/// <summary>
	/// Yaw rate in degrees per second after a hit, applied and decayed by CarCrash.
	/// </summary>
	private float rotateImpact;
	/// <summary>
	/// Respawn anchor, updated only while the car is on the ground.
	/// </summary>
	private Transform lastPoint;

	public string axisName;
	
	public RaySensor raySensor;
	public CarCollider carColider;

	public Transform parentCar;
	public Transform childCar;
	public Transform falseTireEffect;
	public Transform waterVortexEffect;
	public Transform shield;

	//Transform do efeito de proteção do him
	public Transform[] himProtectors;
	//Transforms das Rodas do Carro
	public Transform[] rodas;
	public Transform[] frontWheel;

	public GameObject falseTirePrefab;
	public GameObject waterBlastPrefab; //Prefab do efeito d'água	
	public GameObject explosionPrefab; //Prefab da explosão.
	public GameObject plasmaBall; //Prefab da bola de plasma.
	public GameObject water; //Prefab da Água.
	
	public ParticleEmitter lightiningParticles; //Partículas de raio.
	public ParticleEmitter performanceParticles; //Partículas de desempenho.
	public ParticleEmitter smokeParticles; //Partículas de fumaça.
	public ParticleEmitter smokeParticles2; //Partículas de fumaça.
	public ParticleEmitter[] turboJet; //Particulas de turbo
	
	public LayerMask carMask;
	public LayerMask obstacleMask;

	private float speed;
	/// <summary>
	/// Written in Update only for CarID 1 and 2.
	/// </summary>
	public static float Car1Speed;
	public static float Car2Speed;
	public bool IA;

	public float currentSpeed{ get{ return speed; }}

	private bool _gameFinished;
	public bool gameFinished{ get{ return _gameFinished; } set{ _gameFinished = value; } }

	private int _lap;
	public float lap{ get{ return _lap; } }
	public int maxLap{ get{ return _maxLap; } }

	private Transform thisTransform;

	private int _maxLap;
	private RaycastHit groundHit;

	/// <summary>
	/// Sized nLaps+1 in Start and indexed by _maxLap, so lap counts 0 to nLaps each have a slot.
	/// </summary>
	private float[] lapTime;
	public float[] timeOfLaps{ get{ return lapTime; } }

	/// <summary>
	/// Set from p.location in RoadOut, which detects a lap when this value jumps from above 0.8 to
	/// below 0.1.
	/// </summary>
	private float _totalDistance;
	public float totalDistance{ get { return _totalDistance; } }

	private float lastDistance;

	private Material shadowRenderer;

	//Variáveis relacionadas ao som.
	public float somFreio; //Som do Freio.
	public bool somBatida; //Som da Batida.
	public bool camBatida; //Batida para a Câmera.
	public bool somAgua; //Som de Água.
	/// <summary>
	/// Builds up while steering and is clamped to 0..1 in WheelControl; above 0.5, smokeParticles2
	/// emits.
	/// </summary>
	private float fumacaPequena; //Acúmulo da fumaça pequena.
	public bool speedUpSound;

	//PowerUp da proteção.
	private Vector3 shieldDefaultScale;
	public Light shieldLight; //Luz do Efeito Luminoso de Invencibilidade.
	/// <summary>
	/// Makes PowerUPTimer send the endPowerUp event only once, after every timer has run out.
	/// </summary>
	private bool powerUpEffectOn; //Flag para Bool do PowerUp do Efeito Piscante.
	/// <summary>
	/// True means the protector effect is hidden and ready to be shown. It starts false, so the
	/// first PowerUPTimer frame runs the hide branch once.
	/// </summary>
	private bool flagHIMprotector; //Flag para Bool do PowerUp do Efeito do HIMProtector.
	/// <summary>
	/// Same meaning as flagHIMprotector, for the invincibility shield and light.
	/// </summary>
	private bool flagInvencible; //Flag para Bool do PowerUp do Efeito do Invencible.
	private bool flaglightiningParticlesDuration; //Flag para Bool do Efeito do Lightining.
		
	//Variáveis da IA.
	private float IAStartwaitTime;
	private Vector3 centroPista;
	private int idpoint;
	public bool wrongWay;
	private float hardBrakeTimer;
	private int IaUseItem;
	private float IaUseItemTimer;
	private float IaDirForce;
	private float IaBrake;
	private float IaDistWalls;
	private float finalRot;

	//Variáveis de Marcha e Desempenho.
	public int marcha;
	private bool easyMode;
	private float tempMax;
	/// <summary>
	/// Time since the last blink toggle in Piscar.
	/// </summary>
	public float piscaAcumulator = 0.0f; 

	//Variáveis de PowerUp Acumulados
	private int plasmaBallNumber = 0;
	private int turboNumber = 0;
	private int waterNumber = 0;
	private int protectorNumber = 0;
	private int performanceUPNumber = 0;
	private int waterProtectionNumber = 0;
	private int invencibleNumber = 0;
	private int falseTireNumber = 0;	

	//Entradas
	private bool accelerationButtonOn;
	private bool brakeButtonOn;
	private bool rightButtonOn;
	private bool leftButtonOn;
	private bool useItemOn;

	//Variáveis de Tempo do PowerUP
	private float speedUPTimer;
	private float protectorTimer;
	private float performanceUPTimer;
	private float waterProtectionTimer;
	private float invencibleTimer;
	private float lightiningParticlesDuration;
	private float onWater;
	private float falseTireOn;

	//Variáveis do Ground Distance
	private float groundDistance = 0.76f;
	/// <summary>
	/// Nearest path point, refreshed at the top of each Update and read by RoadOut and
	/// AutomaticInputs.
	/// </summary>
	private PathInfo p;

	public bool carColliding{ get{ return _carColliding; } set{ _carColliding = value; } }

	/// <summary>
	/// Updates speed and dir from the brake and throttle flags, then moves parentCar by
	/// dir*speed*deltaTime. The grip factor accel begins at 1 (0.2 while braking forward) and is
	/// scaled by (1 - speed/_maxSpeed)*0.5 + 0.5. For example, with _maxSpeed 8 and speed 4 it is
	/// 0.75, so steering grip weakens toward top speed.
	/// </summary>
	private void Accelerate()
	{
		float accel = 1;

		if(onGround){

			if(brakeButtonOn && speed > 0){

				// Braking while moving forward eases speed toward -0.5, not 0, so the lerp can
				// carry it through zero.
				speed = Mathf.Lerp(speed, -0.5f, Time.deltaTime * brake);
				accel = 0.2f;
				for(int i = 0; i < 4; i++){
					farois[carModel*4+i].material.SetColor("_TintColor", Color.Lerp(farois[carModel*4+i].material.GetColor("_TintColor"), new Color(0.5f,0,0,1f), Time.deltaTime*4));
				}
				for(int i = 0; i < trails.Length; i++){					
					// Skid trails and brake smoke show only above speed 2. Smoke size follows
					// speed, for example speed 6 gives maxSize 0.6.
					if(speed > 2){						
						trails[i].emit = true;
						smokeParticles.emit = true;
						smokeParticles.maxSize = speed * 0.1f;						
					}else{
						trails[i].emit = false;
						smokeParticles.emit = false;
					}
				}

			}else{

				for(int i = 0; i < trails.Length; i++){
					trails[i].emit = false;
				}
				smokeParticles.emit = false;

				// Throttle has no effect while lightiningParticlesDuration is 2 or more. After a
				// plasma hit sets it to 3 and it drops by 3 per second, this lasts about a third
				// of a second.
				if(accelerationButtonOn && lightiningParticlesDuration < 2f){

					// Gain per second is acceleration/(clamp(marcha,1,10)*0.5+1). With
					// acceleration 6, gear 1 gives 4 per second and gear 4 gives 2, so higher
					// gears pull less.
					speed +=  Time.deltaTime * (acceleration / (Mathf.Clamp(marcha,1,10)*0.5f + 1));

					for(int i = 0; i < 4; i++){
						farois[carModel*4+i].material.SetColor("_TintColor", Color.Lerp(farois[carModel*4+i].material.GetColor("_TintColor"), new Color(0,0,0,0f), Time.deltaTime*4));
					}

				}else if(brakeButtonOn){

					for(int i = 0; i < 4; i++){
						farois[carModel*4+i].material.SetColor("_TintColor", Color.Lerp(farois[carModel*4+i].material.GetColor("_TintColor"), new Color(0.5f,0.5f,0.5f,1f), Time.deltaTime*4));
					}

					// Brake with no forward speed acts as reverse, at 4 units per second down to a
					// limit of -3.
					speed -= Time.deltaTime*4;

					if (speed < -3) {
						speed = -3;	
					}

				}else{
					// Coasting with no input slowly eases speed toward zero.
					speed = Mathf.Lerp(speed, 0, Time.deltaTime * 0.2f);
					for(int i = 0; i < 4; i++){
						farois[carModel*4+i].material.SetColor("_TintColor", Color.Lerp(farois[carModel*4+i].material.GetColor("_TintColor"), new Color(0,0,0,0f), Time.deltaTime*4));
					}

				}

			}

			accel *= (((1.0f-speed/_maxSpeed) * 0.5f) + 0.5f);
			
			// These cases force full grip and also cancel the false-tire slowdown.
			if((performanceUPTimer > 0) || (invencibleTimer > 0) || (Level.IAfoda && IA)){
				accel = 8;
				falseTireOn = 0;
			}

			//Debuff do falseTireOn
			if(falseTireOn > 0){
				accel *= 0.1f;
				falseTireOn -= Time.deltaTime;
			}

			//Reduz aceleração se estiver na água.
			if(onWater > 0f && waterProtectionTimer <= 0f && invencibleTimer <= 0f) {
				accel = 0.01f;	
			}
			
			//Reduz aceleração durante freada.
			if(backDir.sqrMagnitude > 0.1f) {
				accel = 0f;	
			}

		    dir = Vector3.Lerp(dir, childCar.forward, Time.deltaTime * (grip * accel));
		}
		//Fazendo a roda girar com a velocidade
		for(int i = 0; i < rodas.Length; i++){
			// Visual wheel spin of 150 degrees per second per unit of speed; in reverse the wheels
			// turn the other way.
			rodas[i].Rotate(-Vector3.up * Time.deltaTime * speed * 150);
		}

		//-------------------------
		if(!onGround){
			// In the air, dir can only pitch upward to follow the nose.
			if(childCar.forward.y > 0){
				dir.y = Mathf.Lerp(dir.y, childCar.forward.y, Time.deltaTime * 4);
			}
		}
		
		speed = Mathf.Clamp(speed, -_maxSpeed, _maxSpeed);
		parentCar.position += dir * Time.deltaTime * speed;
		
		// The collider's contact vector fades quickly and snaps to zero below 0.01. Once it
		// reaches zero, CheckCarCrash clears _carColliding.
		carColider.v = Vector3.Lerp(carColider.v, Vector3.zero, Time.deltaTime * 10);
		if(carColider.v != Vector3.zero){
			if(carColider.v.magnitude < 0.01f){
				carColider.v = Vector3.zero;
			}
		}

		if(smokeParticles.emit){
			somFreio = 0.5f;
		}else{
			somFreio = 0;
		}

	}

	/// <summary>
	/// Applies the knock-back set by CheckCarCrash: it pushes the car along backDir at 3 units per
	/// second and spins it by rotateImpact, decaying both each frame while the contact lasts.
	/// </summary>
	private void CarCrash()
	{

		if(_carColliding)
		{
			parentCar.position += backDir * Time.deltaTime * 3f;
			backDir = Vector3.Lerp(backDir, Vector3.zero, Time.deltaTime * 5);
			childCar.Rotate(Vector3.up * Time.deltaTime * -rotateImpact);
			rotateImpact = Mathf.Lerp(rotateImpact, 0, Time.deltaTime * 4);
		}
	}

	/// <summary>
	/// Reacts once per contact. The response runs only when v is nonzero and _carColliding is still
	/// false, and then _carColliding stays true until Accelerate has faded v back to zero.
	/// </summary>
	public void CheckCarCrash()
	{
		if(carColider.v != Vector3.zero){

			if(!_carColliding){

				if(carColider.tagName == "obstacle"){			
					somBatida = true;
					camBatida = true;					
					RaycastHit hit = new RaycastHit();

					// Looks up to 0.8 units along the contact vector for the obstacle surface
					// normal.
					if(Physics.Raycast(carColider.transform.position, carColider.v, out hit, 0.8f, obstacleMask)){

						float dot = Vector3.Dot(hit.normal, childCar.forward);
						int rDir = 1;
						
						// rDir flips the spin direction when the wall normal points along the nose
						// rather than against it.
						if(dot > 0){
							rDir = -1;
						}

						dot = Mathf.Abs(dot);
						
						// Averages dir with its mirror image off the wall. A head-on hit, for
						// example dir (0,0,1) against normal (0,0,-1), averages to zero, while a
						// glancing hit keeps the part along the wall.
						dir = (dir + Vector3.Reflect(dir, hit.normal)) * 0.5f;
						// distX is 0 for a head-on hit (|dot| 1) and at most 0.5 for a glancing
						// one. Below 0.1 the car stops dead.
						float distX = Mathf.Clamp(1 - dot, 0, 0.5f);
						backDir = hit.normal * 0.5f;
						
						if(distX < 0.1f){
							speed = speed * 0;
						}

						// Unprotected human players lose a quarter of their speed on any wall hit.
						if((protectorTimer <= 0 && invencibleTimer <= 0 && !IA)) {							
							speed = speed * 0.75f;
						}
						
						// AI penalty depends on how many tracks are completed. Other counts leave
						// the AI speed unchanged.
						switch (GameManager.PistasConcluidas.Count) {
							//Penalização de batida no oponente
						case 1:
							if(protectorTimer <= 0 && invencibleTimer <= 0 && IA){
								if(Level.IAfoda){									
									speed *= 0.9f;
								}else{
									speed *= 0.85f;
								}
							}
							break;
						case 2:
							if(protectorTimer <= 0 && invencibleTimer <= 0 && IA){
								if(Level.IAfoda){									
									speed *= 0.93f;
								}else{
									speed *= 0.88f;
								}
							}
							break;
						case 3:
							if(protectorTimer <= 0 && invencibleTimer <= 0 && IA){
								if(Level.IAfoda){									
									speed *= 0.98f;
								}else{
									speed *= 0.9f;
								}
							}
							break;
						case 4:
							break;
						}
						
						// Spin sign depends on which side of the car the contact lies, and its
						// size scales with |dot|, so head-on hits spin hardest.
						if(Vector3.Dot(carColider.v, new Vector3(childCar.right.x, 0, childCar.right.z).normalized) > 0){
							rotateImpact = 300 * rDir * dot;
						}else{
							rotateImpact = -300 * rDir * dot;
						}
						
					}
				}else if((carColider.tagName == "car" || carColider.tagName == "protectedcar")){

					if(lightiningParticlesDuration <= 0){
						somBatida = true;
						camBatida = true;		
						carColider.gameObject.layer = 0;
						RaycastHit hit = new RaycastHit();
						
						if(Physics.Raycast(carColider.transform.position, carColider.v, out hit, 10, carMask)){
							
							float dot = Vector3.Dot(hit.normal, childCar.forward);
							int rDir = 1;
							
							if(dot > 0){
								rDir = -1;
							}
							
							// invertido is true when the hit normal faces against the nose, which
							// is the case for a front-end impact.
							bool invertido = true;
							
							if(dot > 0){
								invertido = false;
							}
							
							
							dot = Mathf.Abs(dot);
							
							// Horizontal direction from the other car's targetPos to this
							// collider. A dot under 0.85 with targetDir means the two are not
							// roughly in line.
							Vector3 newP = carColider.transform.position - carColider.targetPos;
							newP.y = 0;
							newP = newP.normalized;

							// Hitting a protected car while unprotected gives a strong push of
							// three times the normal and halves speed.
							if(carColider.tagName == "protectedcar" && protectorTimer <= 0 && invencibleTimer <= 0 && Mathf.Abs(Vector3.Dot(carColider.targetDir, newP)) < 0.85f){
								backDir = hit.normal * 3;
								speed = speed * 0.5f;
							}else{							
								
								// Front impact: dir is pushed along the normal and downward, and
								// speed is scaled by distX+0.3, between 0.3 and 0.8. For example,
								// |dot| 0.9 keeps 0.4 of the speed.
								if(invertido){
									dir = hit.normal + childCar.forward;
									dir.y = -0.8f;									
									dir.Normalize();			
									backDir = hit.normal * (0.1f + weight);			
									float distX = Mathf.Clamp(1 - dot, 0, 0.5f) + 0.3f;				
									if((protectorTimer <= 0 && !(invencibleTimer > 0)) || distX*1 < 0.1f){
										speed = speed * distX;
									}
								}else{							
									dir = childCar.forward;
									dir.y = -0.7f;									
									dir.Normalize();	
									backDir = hit.normal * (Mathf.Clamp((Mathf.Abs(speed) * dot + 1) * 0.2f, 0.3f, 0.5f) + weight);			
									speed = speed * (1 + weight);									
								}
							}
							
							// Only front impacts spin the car, at 200 times |dot|.
							if(invertido){
								
								if(Vector3.Dot(carColider.v, new Vector3(childCar.right.x, 0, childCar.right.z).normalized) > 0){
									rotateImpact = 200 * rDir * dot;
								}else{
									rotateImpact = -200 * rDir * dot;
								}
							}
							
						}
						
						carColider.gameObject.layer = LayerMask.NameToLayer("car");
					}

				}else if(carColider.tagName == "plasma" && invencibleTimer <= 0){
					speed = 0;
					backDir = carColider.v;
					GameObject explosion = (GameObject)Instantiate(explosionPrefab, thisTransform.position, Quaternion.identity);
					lightiningParticles.emit = true;
					lightiningParticlesDuration = 3;
				}
			}	

			_carColliding = true;

		}else{
			_carColliding = false;
		}
	}

	/// <summary>
	/// State criada para a utilização do dispatch em UsePowerUP()
	/// </summary>
	/// <param name="state">State.</param>		
	public void State(int state) {
		switch (state) {
		case 0:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 0);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 0);
				break;
			}
			break;
		case 1:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 7);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 7);
				break;
			}
			break;
		case 2:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 4);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 4);
				break;
			}
			break;
		case 3:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 6);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 6);
				break;
			}
			break;
		case 4:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 1);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 1);
				break;
			}
			break;
		case 5:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 2);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 2);
				break;
			}
			break;
		case 6:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 3);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 3);
				break;
			}
			break;
		case 7:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 5);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 5);
				break;
			}
			break;
		case 8:
			switch(CarID){
			case 1:
				EventManager.Dispatch("changePowerUp", "changePowerUp1", 8);
				break;
			case 2:
				EventManager.Dispatch("changePowerUp", "changePowerUp2", 8);
				break;
			}
			break;		
		}
	}


	/// <summary>
	/// Uses the groundHit gathered earlier in Update. When airborne it tilts the body toward 70% up
	/// plus 30% forward (backward when reversing) and fades the shadow out. When grounded it aligns
	/// the body to the surface normal and fades the shadow in.
	/// </summary>
	private void CheckGroundHit()
	{
		if(groundHit.distance > groundDistance ){

			onGround = false;

			if(speed > 0){
				thisTransform.up = Vector3.Lerp(thisTransform.up, (Vector3.up * 0.7f + childCar.forward * 0.3f), Time.deltaTime * 2);
			}else{
				thisTransform.up = Vector3.Lerp(thisTransform.up, (Vector3.up * 0.7f - childCar.forward * 0.3f), Time.deltaTime * 2);
			}
			shadowRenderer.color = Color.Lerp(shadowRenderer.color, new Color(1,1,1,0), Time.deltaTime * 4);

		}else{
		
			shadowRenderer.color = Color.Lerp(shadowRenderer.color, new Color(1,1,1,1), Time.deltaTime * 4);

			Vector3 colidingVector = groundHit.normal;

			// On the first grounded frame after a jump, dir resets to the nose so the car does not
			// keep its airborne heading.
			if(!onGround){
				dir = childCar.forward;
			}

			// Normals with y below 0.6, steeper than about 53 degrees, are treated as flat ground.
			if(colidingVector.y < 0.6f){
				colidingVector = Vector3.up;
			}

			thisTransform.up = Vector3.Lerp(thisTransform.up, colidingVector, Time.deltaTime * 10);
			onGround = true;
			
		}

	}
	/// <summary>
	/// Grounded: holds the height fixed above the hit point and eases gravity to zero. Airborne:
	/// gravity grows 3 per second and the drop rate is gravity squared, so after one second the car
	/// falls at 9 units per second.
	/// </summary>
	private void Fall()
	{
		if(onGround){
			parentCar.position = new Vector3(parentCar.position.x, groundHit.point.y + groundDistance - 0.15f, parentCar.position.z);
			gravity = Mathf.Lerp(gravity, 0, Time.deltaTime * 10);
		}else{			
			parentCar.position -= Vector3.up * Time.deltaTime * gravity * gravity;
			gravity += Time.deltaTime * 3;
			for(int i = 0; i < trails.Length; i++){
				trails[i].emit = false;
			}
			smokeParticles.emit = false;
		}
	}

	/// <summary>
	/// Front wheel meshes turn toward forward plus or minus 0.8 of the right vector, about 39
	/// degrees. Body yaw is wheel*min(|speed|,3) degrees per second, doubled while braking and
	/// reversed in reverse. For example, wheel 40 at speed 5 gives 120 degrees per second, or 240
	/// while braking.
	/// </summary>
	private void WheelControl()
	{
		
		if(leftButtonOn){
			for(int i = 0; i < frontWheel.Length; i++){
				frontWheel[i].rotation = Quaternion.Lerp(frontWheel[i].rotation, Quaternion.LookRotation(childCar.forward - childCar.right * 0.8f, childCar.up), Time.deltaTime * 3);
			}
		}else if(rightButtonOn){
			for(int i = 0; i < frontWheel.Length; i++){
				frontWheel[i].rotation = Quaternion.Lerp(frontWheel[i].rotation, Quaternion.LookRotation(childCar.forward + childCar.right * 0.8f, childCar.up), Time.deltaTime * 3);
			}
		}else{
			for(int i = 0; i < frontWheel.Length; i++){
				frontWheel[i].rotation = Quaternion.Lerp(frontWheel[i].rotation, Quaternion.LookRotation(childCar.forward, childCar.up), Time.deltaTime * 3);
			}
		}

		if(onGround){

			float abswheel = Mathf.Clamp(Mathf.Abs(speed), 0, 3);
			if(brakeButtonOn){
				abswheel*= 2;
			}

			if(leftButtonOn){
								
				// Holding a turn for more than half a second pushes fumacaPequena past 0.5 and
				// starts the small smoke.
				fumacaPequena += Time.deltaTime;
				if(speed > 0){
					childCar.Rotate(Vector3.up * -Time.deltaTime * wheel * abswheel);
				}else{
					childCar.Rotate(Vector3.up * Time.deltaTime * wheel * abswheel);
				}
				
			}else if(rightButtonOn){

				fumacaPequena += Time.deltaTime;
				if(speed > 0){
					childCar.Rotate(Vector3.up * Time.deltaTime * wheel * abswheel);
				}else{
					childCar.Rotate(Vector3.up * -Time.deltaTime * wheel * abswheel);
				}

			}else{

				fumacaPequena = Mathf.Lerp(fumacaPequena, 0, Time.deltaTime * 4);
				
			}
			
		}

		fumacaPequena = Mathf.Clamp(fumacaPequena, 0, 1);
		if(fumacaPequena > 0.5f && onGround){
			smokeParticles2.emit = true;
		}else{
			smokeParticles2.emit = false;
		}		
	}

	/// <summary>
	/// Slope effect on speed: forcePower is -|forward.y|, so on flat ground it is zero and speed is
	/// left unchanged. The change grows with how steeply the nose is pitched.
	/// </summary>
	public void Friction()
	{
		if(onGround){
			Vector3 dirFriction = thisTransform.up;
			dirFriction.y = -Mathf.Abs(childCar.forward.y);
			float forcePower = dirFriction.y;
			dirFriction.Normalize();
			float dotProd = Vector3.Dot(dirFriction, childCar.forward);
			speed += (Time.deltaTime * dotProd) * -forcePower * 4;
		}
	}

	/// <summary>
	/// Atualiza o estado do powerUP atual.
	/// </summary>
	public void PowerUpDetector() {

		// Both contact flags are cleared after handling, so each pickup or hazard is applied once.
		if (carColider.powerUP) {

			switch(carColider.tagName){
				case "speedUP":
					// Another boost pad during a boost skips raising the cap again but still
					// resets the timer to 1 and sets speed to the cap.
					if (speedUPTimer <= 0) {
						_maxSpeed = maxSpeed + 4;
					}
					dir = childCar.forward;
		    		speed = _maxSpeed;
					speedUPTimer = 1;
					turboJet[0].emit = true; 
					turboJet[1].emit = true;
					speedUpSound = true;
				break;
				case "powerUP":
					// Integer Random.Range excludes the upper bound, so cases 0 to 7 are equally
					// likely. Cases 2 and 5 share the same logic, which doubles the water odds.
					switch(Random.Range(0,8))
					{
					case 0:
						plasmaBallNumber = 1;
						State(1);					
						break;
					case 1:
						turboNumber = 1;
						State(2);
						break;
					case 2:
						// A water puddle is chosen with probability 1/(npocas+1), for example 1/3
						// when npocas is 2; otherwise the pick is water protection.
						if(Random.Range(0, (WaterItem.npocas + 1)) == 0){
							waterNumber = 1;
							State(3);
						}else{
							waterProtectionNumber = 1;
							State(6);
						}
						break;
					case 3:
						protectorNumber = 1;
						State(4);
						break;
					case 4:
						performanceUPNumber = 1;
						State(5);
						break;
					case 5:						
						if(Random.Range(0, (WaterItem.npocas + 1)) == 0){
							waterNumber = 1;
							State(3);
						}else{
							waterProtectionNumber = 1;
							State(6);
						}						
						break;
					case 6:
						if(Random.Range(0, 2) == 0){
							invencibleNumber = 1;
							State(7);
						}else{
							protectorNumber = 1;
							State(4);
						}
						break;
					case 7:
						falseTireNumber = 1;
						State(8);
						break;
					}
					// Marks the item slot as taken; each item use sets it free again.
					carColider.freeSlot = false;
				break;				
			}

			carColider.powerUP = false;
		}

		if (carColider.powerDown) {

			switch(carColider.tagName){
				case "water":

					// Invincibility or water protection ignores puddles. The splash spawns only on
					// entry, when onWater is already at or below zero, and its size follows speed;
					// onWater=2 gives about two seconds of slowdown as PowerUPTimer counts it
					// down.
					if( invencibleTimer <= 0 && waterProtectionTimer <= 0 ){
						if(onWater <= 0){
							GameObject curWaterBlast = (GameObject) Instantiate(waterBlastPrefab, thisTransform.position, Quaternion.identity);
							ParticleEmitter pemitter = (ParticleEmitter) curWaterBlast.GetComponent(typeof(ParticleEmitter));
							pemitter.maxSize = Mathf.Abs(speed) * 0.2f;
							pemitter.emit = true;
							somAgua = true;
						}
						onWater = 2;
					}					
					
				break;
				case "falseTire":
					
					// Starts a five-second grip debuff that Accelerate counts down.
					falseTireOn = 5;					

				break;	
			}							
			
			carColider.powerDown = false;
			
		}
	}

	
	/// <summary>
	/// Metodo temporizado para desativar a proteção HIM.
	/// </summary>
	public void DesativateHIMprotector() {
		// Runs one second after the hide tween begins, and checks the timer again so a protector
		// picked up within that second stays visible.
		if(protectorTimer <= 0){
			for(int i = 0; i < himProtectors.Length; i++){
				himProtectors[i].GetChild(0).renderer.enabled = false;
			}
		}
	}
	
	
	/// <summary>
	/// Metodo temporizado para desativar a invencibilidade.
	/// </summary>
	public void DesativateInvencible() {
		// Same deferred check as DesativateHIMprotector, for the three shield renderers and the
		// light.
		if(invencibleTimer <= 0){
			for(int i = 0; i < 3; i++){
				shield.GetChild(i).GetComponent<Renderer>().enabled = false;
			}
			shieldLight.enabled = false;
		}
	}
	
	
	
	/// <summary>
	/// Timer dos PowerUPs.
	/// </summary>
	public void PowerUPTimer() {
		
		// Sends endPowerUp<CarID> once, when every timed effect has run out after an item was
		// used.
		if ((speedUPTimer <= 0) && (protectorTimer <= 0) && 
		    (invencibleTimer <= 0) && (performanceUPTimer <= 0) && 
		    (waterProtectionTimer <= 0) && powerUpEffectOn) {
			EventManager.Dispatch("changePowerUp", "endPowerUp" + CarID, 0);
			powerUpEffectOn = false;
		}
		
		// The boost counts down only while the car is not colliding and is above base maxSpeed.
		// Otherwise it ends at once: the timer is reset and _maxSpeed eases back at rate 2.
		if (speedUPTimer > 0 && !_carColliding && speed > maxSpeed) {
			//Para o cálculo do tempo de powerUp. 
			speedUPTimer -= Time.deltaTime;
			
		} else {
			
			_maxSpeed = Mathf.Lerp(_maxSpeed, maxSpeed, Time.deltaTime * 2f);

		    speedUPTimer = 0;
			turboJet[0].emit = false;
			turboJet[1].emit = false;
			
		}
		
		//PowerUp da Proteção HIM.
		if (protectorTimer > 0) {
		
			protectorTimer -= Time.deltaTime;
			
			//Ativa o efeito da proteção HIM.
			if(flagHIMprotector){
				for(int i = 0; i < himProtectors.Length; i++){
					ByteTween.Add(himProtectors[i], "localScale", Vector3.one, 1f, 0, CubicEase.Out);		
					// Places each protector at the wheel with the same index, so rodas needs at
					// least as many entries as himProtectors.
					himProtectors[i].position = rodas[i].position;
					himProtectors[i].GetChild(0).renderer.enabled = true;
				}
				flagHIMprotector = false;
			}
			
		} else if (!flagHIMprotector) {
			
			//Desativa o efeito da proteção HIM.
			carColider.tag = "car";
			
			Timer.TimedFunction(1f, this, "DesativateHIMprotector");
			
			for(int i = 0; i < himProtectors.Length; i++){
				ByteTween.Add(himProtectors[i], "localScale", Vector3.zero, 1f, 0, CubicEase.Out);		
			}
			
			
			flagHIMprotector = true;
			

		}




		if(falseTireOn > 0){
			falseTireEffect.localScale = Vector3.Lerp(falseTireEffect.localScale, Vector3.one * 0.2f, Time.deltaTime * 2);
		}else{
			falseTireEffect.localScale = Vector3.Lerp(falseTireEffect.localScale, Vector3.zero, Time.deltaTime * 2);				
		}		
		
		
		
		//PowerUp a Proteção INVENCIBLE.
		if (invencibleTimer > 0) {
			
			invencibleTimer -= Time.deltaTime;

			//Ativa o efeito luminoso da invencibilidade.
			if(flagInvencible){
				shieldLight.enabled = true;
				for(int i = 0; i < 3; i++){
					shield.GetChild(i).GetComponent<Renderer>().enabled = true;
				}
				
				ByteTween.Add(shield, "localScale", shieldDefaultScale, 1f, 0, CubicEase.Out);
				ByteTween.Add(shieldLight, "intensity", 4f, 1f, 0, CubicEase.Out);
				
				flagInvencible = false;
			}
			
		} else if (!flagInvencible) {
			
			//Desativa o efeito luminoso da invencibilidade.
			carColider.tag = "car";
			
			Timer.TimedFunction(1f, this, "DesativateInvencible");
	
			ByteTween.Add(shield, "localScale", Vector3.zero, 1f, 0, CubicEase.Out);
			ByteTween.Add(shieldLight, "intensity", 0f, 1f, 0, CubicEase.Out);
						
			flagInvencible = true;

		}

		
		//PowerUp do Desempenho.
		if (performanceUPTimer > 0) {
			performanceUPTimer -= Time.deltaTime;
			performanceParticles.emit = true;
		} else {
			performanceParticles.emit = false;
		}

		
		//PowerUp da Proteção HIMVortex.
		if (waterProtectionTimer > 0) {
			waterProtectionTimer -= Time.deltaTime;
			waterVortexEffect.localScale = Vector3.Lerp(waterVortexEffect.localScale, Vector3.one * 0.2f, Time.deltaTime * 2);
		}else{
			waterVortexEffect.localScale = Vector3.Lerp(waterVortexEffect.localScale, Vector3.zero * 0.2f, Time.deltaTime * 2);			
		}
		
		//Tratamento do powerUP Lightining.
		if (lightiningParticlesDuration > 0) {
			lightiningParticlesDuration -= Time.deltaTime * 3;
			carColider.tag = "none";
			flaglightiningParticlesDuration = false;
			Piscar();
		}else if(!flaglightiningParticlesDuration) {
			// On expiry, all renderers are switched back on, since Piscar may have left them
			// hidden.
			carColider.tag = "car";
			lightiningParticles.emit = false;
			flaglightiningParticlesDuration = true;
			for(int i= 0; i < renderers.Length; i++){
				renderers[i].enabled = true;
			}
		}
		
		// The water slowdown fades 1 per second.
		if (onWater > 0f) {
			onWater -= Time.deltaTime;
		}
		
	}	
	
	/// <summary>
	/// Power up de uso de itens.
	/// </summary>
	public void UsePowerUP() {
		// While the item button is held, every held item with a nonzero count fires in the same
		// frame.
		if (useItemOn) {
			
			if(plasmaBallNumber > 0) {

				// Braking while firing sends the plasma ball backward. ignoreID carries CarID-1 to
				// the ball.
				if(!brakeButtonOn){
					GameObject curPlasmaBall = (GameObject) Instantiate(plasmaBall, thisTransform.position + Vector3.up * 0.4f, childCar.rotation);
					curPlasmaBall.GetComponent<PlasmaBall>().ignoreID = CarID - 1;
					Physics.IgnoreCollision(curPlasmaBall.collider, carColider.collider);
					plasmaBallNumber--;
					carColider.freeSlot = true;
					State(0);
					powerUpEffectOn = true;
				}else{
					GameObject curPlasmaBall = (GameObject) Instantiate(plasmaBall, thisTransform.position + Vector3.up * 0.4f, childCar.rotation);
					curPlasmaBall.GetComponent<PlasmaBall>().ignoreID = CarID - 1;
					curPlasmaBall.transform.forward = -childCar.forward;
					Physics.IgnoreCollision(curPlasmaBall.collider, carColider.collider);
					plasmaBallNumber--;
					carColider.freeSlot = true;
					State(0);
					powerUpEffectOn = true;
				}
				
				EventManager.Dispatch("changePowerUp", "endPowerUp" + CarID, 0);

				
			}
			
			if(turboNumber > 0) {
								
				// With a boost already running, the turbo only resets the timer and leaves speed
				// and the cap as they are.
				if (speedUPTimer <= 0) {
					dir = childCar.forward;
					_maxSpeed = maxSpeed + 4;
			    	speed = _maxSpeed;
					speedUPTimer = 1;
					turboJet[0].emit = true;
					turboJet[1].emit = true;				
					turboNumber--;
					carColider.freeSlot = true;	
					State(0);
					powerUpEffectOn = true;
				}else{
					speedUPTimer = 1;
					turboNumber--;
					carColider.freeSlot = true;	
					State(0);
					powerUpEffectOn = true;					
				}

				speedUpSound = true;
				
			}

			
			if(waterNumber > 0) {			

				GameObject curwater = (GameObject) Instantiate(water, thisTransform.position + Vector3.up * 0.4f, childCar.rotation);
				Physics.IgnoreCollision(curwater.collider, carColider.collider);
				waterNumber--;
				carColider.freeSlot = true;	
				State(0);
				EventManager.Dispatch("changePowerUp", "endPowerUp" + CarID, 0);
				powerUpEffectOn = true;
			}				
			
			if(protectorNumber > 0) {

				// The protected tag changes how other cars react on contact (see CheckCarCrash).
				// PowerUPTimer sets it back to "car" when the 14-second timer ends.
				carColider.tag = "protectedcar";
				
				protectorTimer = 14;
				protectorNumber--;
				carColider.freeSlot = true;
				State(0);
				powerUpEffectOn = true;

			}
			
			if(invencibleNumber > 0) {

				carColider.tag = "protectedcar";

				invencibleTimer = 14;				
				invencibleNumber--;
				carColider.freeSlot = true;	
				State(0);
				// Invincibility and water protection both cancel any water slowdown in progress.
				onWater = 0;
				powerUpEffectOn = true;
			}
			
			if(performanceUPNumber > 0) {
				performanceUPTimer = 14;
				performanceUPNumber--;
				carColider.freeSlot = true;
				State(0);
				powerUpEffectOn = true;
			}

			if(falseTireNumber > 0) {

				GameObject curFalseTire = (GameObject) Instantiate(falseTirePrefab, thisTransform.position + Vector3.up * 0.1f, falseTirePrefab.transform.rotation);
				Physics.IgnoreCollision(curFalseTire.collider, carColider.collider);
				falseTireNumber--;
				carColider.freeSlot = true;	
				State(0);
				powerUpEffectOn = true;
				EventManager.Dispatch("changePowerUp", "endPowerUp" + CarID, 0);
			}			

			
			if(waterProtectionNumber > 0) {
				
				waterProtectionTimer = 14;
				waterProtectionNumber--;
				carColider.freeSlot = true;
				State(0);
				powerUpEffectOn = true;
				onWater = 0;

			}
		}		
	}

	/// <summary>
	/// Tracks progress along the path, direction, laps and lap time, and respawns the car after it
	/// leaves the road.
	/// </summary>
	public void RoadOut()
	{
		
		idpoint = p.ID;
		
		Vector3 newDir = new Vector3(childCar.forward.x, 0, childCar.forward.z).normalized;
		
		// Flags wrong-way driving when the heading is more than 120 degrees from the path
		// direction (dot below -0.5).
		if(Vector3.Dot(p.transform.forward, newDir) < -0.5f){
			wrongWay = true;
		}else{
			wrongWay = false;
		}

		// Forward jumps of more than 0.4 are ignored and backward moves are always accepted. From
		// 0.3, a location of 0.6 is taken, but 0.8 is not.
		if(_totalDistance + 0.4f > p.location){
			_totalDistance = p.location;
		}

		centroPista = p.centerPoint;
		// Wrapping from above 0.8 to below 0.1 counts a lap. Passing nLaps hands the car to the AI
		// and marks the race finished.
		if(_totalDistance < 0.1f && lastDistance > 0.8f){
			_lap++;
			if(_lap > nLaps){
				IA = true;
				_gameFinished = true;
			}
		}

		if(!_gameFinished){
			if(StartAndEndRace.startOK){
				// Time accumulates into the slot of the highest lap reached.
				lapTime[_maxLap] += Time.deltaTime;
			}
		}else{
			// Set after SetPerformance in the same Update, so in the next frame PowerUPTimer eases
			// _maxSpeed toward 6.
			maxSpeed = 6;
		}

		// Crossing the line backward takes the lap away again.
		if(lastDistance < 0.1f && _totalDistance > 0.8f){
			_lap--;
		}

		if(_maxLap < _lap && lap <= nLaps){
			_maxLap = _lap;
		}

		lastDistance = _totalDistance;

		if(onGround){
			lastPoint = p.transform;
		}

		if(carColider.roadOut){
			speed = 0;
			thisTransform.up = Vector3.up;
			// Respawns one unit above the last grounded path point with up to 0.5 random offset on
			// x and z, and starts a five-unit lightning effect.
			parentCar.position = lastPoint.position + Vector3.up + Vector3.right * Random.Range(-0.5f, 0.5f) + Vector3.forward * Random.Range(-0.5f, 0.5f);
			childCar.rotation = lastPoint.rotation;
			GameObject explosion = (GameObject)Instantiate(explosionPrefab, thisTransform.position, Quaternion.identity);
			lightiningParticles.emit = true;
			lightiningParticlesDuration = 5;
			backDir = Vector3.zero;
			gravity = 0;
			carColider.roadOut = false;
		}
		atualpahpoint = idpoint;
	}
	
	private void AlinharCarro()
	{
	}
	
	private void ManualInputs() {
		
		//Se há apenas 1 jogador, então as configurações dos botões relativos a essa instância do carro serão iguais às setadas nas configurações de opções do jogo, independente do Player.
		if (Level.N_PLAYERS == 1) {
			// Either the fixed player-one buttons or the configured ones count as pressed.
			accelerationButtonOn		= Input.GetButton("Accel1") 	|| Input.GetButton(accelerationButton);
			brakeButtonOn 				= Input.GetButton("Brake1") 	|| Input.GetButton(brakeButton);
			rightButtonOn				= Input.GetButton("right1") 	|| Input.GetButton(rightButton);
			leftButtonOn				= Input.GetButton("left1") 		|| Input.GetButton(leftButton);
			useItemOn					= Input.GetButton("item1") 		|| Input.GetButton(useItem);
			
		} else {					
			accelerationButtonOn		= Input.GetButton(accelerationButton);
			brakeButtonOn 				= Input.GetButton(brakeButton);
			rightButtonOn				= Input.GetButton(rightButton);
			leftButtonOn				= Input.GetButton(leftButton);
			useItemOn					= Input.GetButton(useItem);
		}

	}
	
	/// <summary>
	/// Builds the AI inputs: full throttle by default, steering by rotating childCar directly,
	/// braking near brake points and on sharp turns, and item use gated by a random roll.
	/// </summary>
	private void AutomaticInputs() {
		
		accelerationButtonOn	= true;
		brakeButtonOn 			= false;
		rightButtonOn			= false;
		leftButtonOn			= false;
		useItemOn				= false;

		IaUseItemTimer 			+= Time.deltaTime;

		// Every second it rerolls the item roll (0 to 4), the extra steering force, the turn
		// threshold for hard braking and the distance from centre it tolerates.
		if(IaUseItemTimer > 1){
			IaUseItem = Random.Range(0, 5);
			IaDirForce = Random.Range(2f, 4f);
			IaBrake = Random.Range(0.67f, 0.85f);
			IaDistWalls = Random.Range(0.1f, 1.5f);
			IaUseItemTimer = 0;
		}

		Transform p2 = Path.ByID(p.ID+1);
		Transform p3 = Path.ByID(p.ID+2);
		
		if( plasmaBallNumber > 0 || performanceUPNumber > 0 || protectorNumber > 0 || waterProtectionNumber > 0 || (invencibleNumber > 0) ){
			useItemOn = true;
		}

		// Holds the throttle until the first lap's time passes a random 0 to 0.3 seconds, which
		// staggers the AI start.
		if(IAStartwaitTime > lapTime[0]){
			accelerationButtonOn = false;
		}

		// After the division, dirCenter is the horizontal unit direction to the track centre and
		// mag is the distance to it.
		Vector3 dirCenter = new Vector3(centroPista.x, thisTransform.position.y, centroPista.z) - thisTransform.position;
		float mag = dirCenter.magnitude;
		dirCenter /= mag;

		//-------------------------------------------------------------------
		Vector3 curVector = childCar.right + dirCenter;
		
		// For two unit vectors this is 2 + 2·dot, so eq is true when the centre lies less than 120
		// degrees from childCar.right.
		float sqrMagnitude = curVector.sqrMagnitude;

		Vector3 directionDot = new Vector3(childCar.forward.x, 0, childCar.forward.z).normalized;
		
		// Signed turn between the car heading and a path heading blended toward the next point.
		// The blend is 0.2 plus 0.1 times speed clamped to 0..8, so speed 5 looks 0.7 of the way
		// ahead.
		float wcp = Vector3.Cross(Vector3.Lerp(p.transform.forward, p2.forward, Mathf.Clamp(speed,0,8) * 0.1f + 0.2f), directionDot).y;
		
		bool eq = false;
		bool dirleft = false;

		if(wcp > 0){
			dirleft = true;
		}

		if(sqrMagnitude > 1){
			eq = true;
		}

		// Nearly aligned, fast and farther from centre than IaDistWalls: forces a half-strength
		// turn toward the side eq selects.
		if(Mathf.Abs(wcp) < 0.2f && mag > IaDistWalls && speed > 5){
			if(eq){
				wcp = -0.5f;
			}else{
				wcp = 0.5f;
			}
		}
		
		// When boosted, or when the turn side matches eq, the turn is recomputed with a shorter
		// look-ahead of speed*0.03 and the extra steering force is dropped.
		if((performanceUPTimer > 0) || (invencibleTimer > 0) || dirleft == eq){
			wcp = Vector3.Cross(Vector3.Lerp(p.transform.forward, p2.forward, speed * 0.03f), directionDot).y;
			IaDirForce = 0;
		}

		//Final Rotation calcula o incremento de rotação para a curva que o Himnxt irá fazer
		finalRot = Mathf.Lerp(finalRot, wcp, Time.deltaTime * 4);

		//---------------------------------------------------------------------
		//Verifica se o PassPoint mais próximo é um BrakePoint, caso for, ele tenta reduzir a velocidade do Carro.
		for(int i = 0; i < brakePoints.Length; i++){
			// Brakes within 3 units of the nearest brake point when going faster than 6, unless
			// Level.IAfoda is set.
			int pnp = GetNearestPassPoint(brakePoints);
			if(pnp > -1){
				Vector3 dir_near = new Vector3(brakePoints[pnp].position.x, thisTransform.position.y, brakePoints[pnp].position.z) - thisTransform.position;
				float mag_near = dir_near.magnitude;
				if(mag_near < 3 && speed > 6 && maxSpeed > 6 && !Level.IAfoda)
					brakeButtonOn = true;
			}
		}
			
		//---------------------------------------------------------------------
			
			if(ways.Length > 0){

				// Waypoints within 5 units override the steering: the AI aims at the waypoint if
				// it lies ahead and more than 1 unit away, and otherwise matches the waypoint's
				// facing.
				int nn = GetNearestPassPoint(ways);

				if(nn > -1){
					
					Vector3 dir_near = new Vector3(ways[nn].position.x, thisTransform.position.y, ways[nn].position.z) - thisTransform.position;
					float mag_near = dir_near.magnitude;
					
					if(mag_near < 5){
						if(Vector3.Dot(ways[nn].forward, dir_near) > 0 && mag_near > 1){
							finalRot = Vector3.Cross(dir_near.normalized, directionDot).y;
						}else{
							finalRot = Vector3.Cross(ways[nn].forward, directionDot).y;
						}
					}
					
				}			
				
			}
				
		
		//---------------------------------------------------------------------
		//Rotaciona o carro caso ele esteja tocando no chão, depois disso ele canta e a direita ou mais para esquerda.
		if(onGround){
			if(falseTireNumber > 0){
				useItemOn = true;
			}
			// Steering rate is finalRot*wheel*(6+IaDirForce) degrees per second, applied only on
			// the ground.
			childCar.Rotate (Vector3.up * -Time.deltaTime * finalRot * wheel * (6 + IaDirForce));
		}

		//---------------------------------------------------------------------
		//Condição para usar o turbo na IA		
		float curveAhead = Vector3.Cross((p.transform.forward), p3.forward).y;
		
		if(Mathf.Abs(curveAhead) < 0.2f && turboNumber > 0){
			useItemOn = true;
		}

		// A turn sharper than IaBrake drops any held water and starts a hard brake. The brake
		// timer of 1 falls 3 per second, so braking lasts about a third of a second.
		if(Mathf.Abs(wcp) > IaBrake) {
			if(waterNumber > 0){
				useItemOn = true;
			}
			hardBrakeTimer = 1;			
		}

		if(hardBrakeTimer > 0){
			hardBrakeTimer -= Time.deltaTime * 3;
			if(!Level.IAfoda){
				brakeButtonOn = true;
			}
		}

		//A IA só usa itens quando IaUseItem for 3
		if(IaUseItem != 3){
			useItemOn = false;
		}
				
	}
	
	
	
	/// <summary>
	/// Returns the index of the closest transform that lies above the car by less than 5 units. It
	/// returns -1 when none qualifies or all are farther than about 316 units (squared distance
	/// 100000).
	/// </summary>
	private int GetNearestPassPoint(Transform[] t){
		
		float nd = 100000;
		int n = -1;
		for(int i = 0; i < t.Length; i++){
			if(Vector3.SqrMagnitude(thisTransform.position - t[i].position) < nd){
				if(childCar.position.y < t[i].position.y){
					if(childCar.position.y > t[i].position.y - 5){
						n = i;
						nd = Vector3.SqrMagnitude(thisTransform.position - t[i].position);
					}
				}
			}
		}
		return n;		
	}

	private void Start()
	{
		thisTransform = transform;
		carColider.car = this;
		_maxSpeed = maxSpeed;
		tempMax = maxSpeed;

		shieldDefaultScale = shield.localScale;

		IaBrake = Random.Range(0.6f, 0.85f);
		IaDistWalls = Random.Range(0.1f, 1.5f);		

		// One slot per lap from 0 to nLaps; RoadOut and AutomaticInputs index into it.
		lapTime = new float[nLaps+1];
		
		mapIndicator.renderer.material.mainTexture = mapTextures[carModel];
		shadowRenderer = shadow[1].renderer.material;
		
		IAStartwaitTime = Random.Range(0.0f, 0.3f);

		mapIndicator.renderer.material.color = new Color(0,0,0);
		
		// Keeps the four lights of this model with a clear tint and disables the other twelve.
		for(int i = 0; i < 16; i++){
			if(i ==	 carModel * 4 ||  i ==	 carModel * 4+1 || i ==	 carModel * 4+2 || i ==	 carModel * 4+3  ){
				farois[i].material.SetColor("_TintColor", new Color(0,0,0,0f));
			}else{
				farois[i].enabled = false;
			}
		}	
	}

	/// <summary>
	/// Picks the gear from speed thresholds. At speed 8 or above, the previous gear is kept.
	/// Accelerate divides its gain by the gear.
	/// </summary>
	public void Marchas(){

		if(speed < -0.2f){
			marcha = 0;
		}else if(speed < 1f){
			marcha = 1;
		}else if(speed < 3f){
			marcha = 2;
		}else if(speed < 5f){
			marcha = 3;
		}else if(speed < 7f){
			marcha = 4;
		}else if(speed < 8f){
			marcha = 5;
		}

	}

	/// <summary>
	/// The camera buttons toggle easy mode, which caps maxSpeed one below the value stored in
	/// Start. Car 2 reacts only in a two-player game.
	/// </summary>
	public void SetPerformance(){


		if(Input.GetButtonDown("changeCam1") && CarID == 1){
			easyMode = !easyMode;
		}

		if(Input.GetButtonDown("changeCam2") && CarID == 2 && Level.N_PLAYERS == 2){
			easyMode = !easyMode;
		}
	
		if(easyMode){
			maxSpeed = tempMax -1;
		}else{
			maxSpeed = tempMax;
		}
		
	}

	/// <summary>
	/// Toggles every renderer every 0.1 seconds while called, which makes the car blink.
	/// </summary>
	public void Piscar(){
		piscaAcumulator += Time.deltaTime;

		if(piscaAcumulator > 0.1f){
			for(int i= 0; i < renderers.Length; i++){
				renderers[i].enabled = !renderers[i].enabled;
			}
			piscaAcumulator = 0.0f;
		}
	}
	
	public void Update()
	{
		// Passes idpoint from the previous frame into the lookup of the nearest path point.
		p = Path.GetNearestPoint(thisTransform.position, idpoint);

		// The AI waits for the race start before producing inputs, while players are read at all
		// times but Accelerate only runs after the start.
		if(IA){
			if(StartAndEndRace.startOK){
				AutomaticInputs();
			}
		}else{
			ManualInputs();
		}

		switch(CarID){
		case 1:
			Car1Speed = speed;
			break;
		case 2:
			Car2Speed = speed;
			break;
		}

		// Keeps the body mesh centred on parentCar; only its rotation is used to steer.
		childCar.localPosition = Vector3.zero;

		PowerUpDetector();
		PowerUPTimer();
		Marchas();

		// No item use after the finish.
		if(!_gameFinished){
			UsePowerUP();
		}

		CheckCarCrash();
		CarCrash();
		if(StartAndEndRace.startOK){
			Accelerate();
			Friction();
		}

		SetPerformance();

		

		// The ground ray is taken after this frame's movement, and CheckGroundHit and Fall both
		// read it.
		groundHit = raySensor.GetHit();
		CheckGroundHit();
		Fall();
		WheelControl();		
		RoadOut();		
		
		// A separate long ray places the shadow on whatever lies below, up to 500 units away.
		RaycastHit hitGround = raySensor.GetHit(500);
		shadow[0].position = hitGround.point + Vector3.up * 0.02f;
		shadow[1].localRotation = childCar.localRotation;
		shadow[0].up = hitGround.normal;

		mapIndicator.position = new Vector3(thisTransform.position.x, 0, thisTransform.position.z);
		
	}
}
