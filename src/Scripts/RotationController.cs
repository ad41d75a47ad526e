/*
 * Turns the whole level about the world origin, carrying the camera, the character and the current
 * world's enemies along with it. A caller starts the Rotation coroutine with a direction. That
 * coroutine freezes the character, captures the start rotations and a target angle, and stops or
 * redirects world-specific enemies. After 0.3 s it advances rotationState and swaps the decor,
 * fissure and block visuals. Meanwhile FixedUpdate calls LerpThis each physics step for 0.6 s.
 * When the lerp completes, finRotation snaps the level angle, toggles traversables, catapults,
 * launchers and platforms, enables the rotation zones that match the new state, and hands control
 * back to the character and enemies. The static rotation flags on GameController, Enemy2Script and
 * MissileStalagtiteScript are raised for the duration of each rotation.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System;

public class RotationController : MonoBehaviour {


	//GameObjects et scripts : 
	GameObject level, character, gameController, enemy1, enemy2, tracker; //enemy1 = compagnon, enemy2 = ennemi1
	/// <summary>
	/// True from the start of Rotation until the lerp ends; read from outside through GetRotate.
	/// </summary>
	bool rotate;
	/// <summary>
	/// Character velocity captured when a rotation starts; Update reapplies it during the short
	/// powerjump window after the rotation.
	/// </summary>
	Vector2 characterVelocity;
	CharacterControllerScript charaScript;
	GameController gameControllerScript;
	SoundScript soundScript;
	Vector3[] tabZoneRotation;
	Enemy2Script enemy2Script;
	Enemy1Script enemy1Script;
	GameObject worldEnemy; //enemies du world en cours
	GameObject spawners;
	TrackerScript trackerScript;
	ScoreScript scoreScript;
	Quaternion[] newRotation;
	/// <summary>
	/// Target level rotation for the current rotation; finRotation snaps it to a multiple of 90
	/// degrees before applying it.
	/// </summary>
	Quaternion nextRotation;

	//cinematique
	float angInter1, angInter2;
	/// <summary>
	/// Time.time at which the current lerp started.
	/// </summary>
	float _timeLerp;
	/// <summary>
	/// _isLerping is true for the 0.6 s interpolation. cameraOK lets FixedUpdate reset the camera
	/// once after it. powerjump is true for 0.1 s after control returns.
	/// </summary>
	bool _isLerping, cameraOK, powerjump;
	/// <summary>
	/// Children of the "Rotations" object; rebuilt after each rotation by SpawnNewZoneRotation.
	/// </summary>
	System.Collections.ArrayList rotationBalls;

	//reference prefabs
	public GameObject prefabCaillou;
	public GameObject prefabExplode;

	//objets instancies
	GameObject instanceCaillou;
	/// <summary>
	/// Rotations captured at the start of Rotation, used as the fixed origins of every Lerp step.
	/// </summary>
	Quaternion startRotationLevel ,startRotationCamera ,startRotationChara;
 
	//rotations et Changements d'etat
	double verSizeCamera,horSizeCamera;
	/// <summary>
	/// Delay between steps of Scale, which multiplies the character's scale by 1.1 nineteen times
	/// (about 6.1x overall).
	/// </summary>
	float waitRotate = 0.006f; //a modifier pour rotation effectué en 0.1 sec
	/// <summary>
	/// rotationState is a quarter-turn index from 0 to 3. _sens is the direction passed to
	/// Rotation: -1 is west, 2 is centre, and any other value is treated as east.
	/// </summary>
	int rotationState, _tempState, _sens; 

	//blocs :
	GameObject decors, fissures, traversable, missiles, missilesLaunchers, babidabouwis, megamolons, hoops, movings; 
	TraversableScript traversableScript;
	Spawner scriptSpawn;
	GameObject[] bumpers;
	CatapulteScript bumpersScript;
	GameObject decorVille;

	// Use this for initialization
	void Start () 
	{
		rotationBalls = new System.Collections.ArrayList ();
		character = Bibliotheque.bibliotheque["character"];
		level = Bibliotheque.bibliotheque["level"];
		gameController = Bibliotheque.bibliotheque["gameController"];
		decorVille = GameObject.Find("Test");
		rotate = false;
		cameraOK = true;
		angInter1 = 0;
		charaScript = character.GetComponent<CharacterControllerScript>();
		gameControllerScript = gameController.GetComponent<GameController>();
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
		newRotation = new Quaternion[6];
		newRotation[0] = Quaternion.AngleAxis(-90, new Vector3(0, 0, 1));
		newRotation[1] = Quaternion.AngleAxis(-180, new Vector3(0, 0, 1));
		newRotation[2] = Quaternion.AngleAxis(-270, new Vector3(0, 0, 1));
		newRotation[3] = Quaternion.AngleAxis(-360, new Vector3(0, 0, 1));
		newRotation[5] = Quaternion.AngleAxis(0, new Vector3(0, 0, 1));
		rotationState = 0;

		//Recuperation des blocs present dans le niveau en cours 
		if (Bibliotheque.bibliotheque.ContainsKey("traversable"))
		{traversable = Bibliotheque.bibliotheque["traversable"];}
		// Bumpers come from the array table, not the single-object table, so they are iterated as
		// GameObjects in finRotation.
		if (Bibliotheque.bibliothequeTab.ContainsKey("bumpers"))
		{bumpers = Bibliotheque.bibliothequeTab["bumpers"];;}
		if (Bibliotheque.bibliotheque.ContainsKey("decors"))
		{decors = Bibliotheque.bibliotheque["decors"];}
		if (Bibliotheque.bibliotheque.ContainsKey("fissures"))
		{fissures = Bibliotheque.bibliotheque["fissures"];}

		//Recuperation des ennemis :

		switch (gameControllerScript.numMonde) {
		// The world number decides which group is turned with the level and released afterwards;
		// worlds 5 and 6 leave worldEnemy null, which FixedUpdate checks.
		case 1:
			worldEnemy = Bibliotheque.bibliotheque["hoops"];
				break;
		case 2:
			// This checks the stored value for null, not whether the key exists.
			if(Bibliotheque.bibliotheque["movings"]!=null)
			{movings = Bibliotheque.bibliotheque["movings"];}
			worldEnemy = Bibliotheque.bibliotheque["megamolons"];
				break;
		case 3:
			worldEnemy = Bibliotheque.bibliotheque["cythoteks"];
			enemy2 = Bibliotheque.bibliotheque["enemy2"];
				break;
		case 4:
			if(Bibliotheque.bibliotheque["missiles"]!=null)
			{missiles = Bibliotheque.bibliotheque["missiles"];}
			if(Bibliotheque.bibliotheque["missileLaunchers"]!=null)
			{missilesLaunchers = Bibliotheque.bibliotheque["missileLaunchers"];}
			worldEnemy = Bibliotheque.bibliotheque["babidabouwis"];
 				break;
		case 5:
			if(Bibliotheque.bibliotheque["projectiles"]!=null)
			{missiles = Bibliotheque.bibliotheque["projectiles"];}
			spawners = Bibliotheque.bibliotheque["spawners"];
				break;
		case 6:
			if(Bibliotheque.bibliotheque["movings"]!=null)
			{movings = Bibliotheque.bibliotheque["movings"];}
				break;
				
		}	
		// Orthographic size is half the view height, so this is the full height in world units,
		// and the width follows the aspect ratio; for example, size 5 at 1920x1080 gives 10 by
		// about 17.8. RotationBegin uses these extents to place the debris effect.
		verSizeCamera = Camera.main.orthographicSize * 2.0;
		horSizeCamera = verSizeCamera*Screen.width/Screen.height;
		// Only zones whose rotation is 0 start active, matching the initial rotationState of 0.
		foreach (Transform child in GameObject.Find("Rotations").transform) 
		{
			rotationBalls.Add(child.gameObject);
			if(child.GetComponent<RotationBall>().rotation == 0)
			{
				child.gameObject.SetActive(true);
			}
			else
			{
				child.gameObject.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While powerjump is set, the stored velocity is reapplied each frame: an upward y is
		// kept, otherwise only x is forced and the current y is left so falling continues.
		if(powerjump) //bug de freezyng de la velocity suite à la désactivation du body, et nécessité du jump
		{ 
			if(characterVelocity.y > 0)
			{character.GetComponent<Rigidbody2D>().velocity = new Vector2(characterVelocity.x,characterVelocity.y);}
			else
			{character.GetComponent<Rigidbody2D>().velocity = new Vector2(characterVelocity.x,character.GetComponent<Rigidbody2D>().velocity.y);}
		}
		// Zeroing velocity every frame keeps physics from moving the character while the lerp
		// places it.
		if(_isLerping && !GameController.end) //on fige le perso le temps de la cinematique de rotation
		{
			character.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
			character.GetComponent<Rigidbody2D>().angularVelocity = 0;
		}
	}

	void FixedUpdate() 
	{ 
		if(_isLerping) //cinematique de rotation
		{
			if(!GameController.end)
			{
				// Gravity stays off for the whole lerp; FinRotationChara sets it back to 1.
				character.GetComponent<Rigidbody2D>().gravityScale = 0; //nécessaire à la fin de la cinétique : éviter un bug
			}
			// LerpThis can finish the lerp and call finRotation, so _isLerping is tested again
			// before the camera and enemies are moved.
			LerpThis();
			if(_isLerping)
			{
				//rotation du level, environnement, chara, enemies

				if(_sens < 0)
				{ 
					// angInter1 - angInter2 is how many degrees the level closed on its target
					// during this step; the camera is orbited around the origin by that amount,
					// with the sign chosen by _sens.
					Camera.main.transform.RotateAround(new Vector3(0,0,0),Vector3.forward,(angInter1-angInter2));
				}
				else
				{
					Camera.main.transform.RotateAround(new Vector3(0,0,0),Vector3.forward,-(angInter1-angInter2));
				}

				// World enemies orbit by the same per-step delta so they stay fixed relative to
				// the level; nothing moves while getEchap() is true.
				if(worldEnemy!=null && worldEnemy.transform.childCount != 0)
				{
					foreach (Transform child in worldEnemy.transform) 
					{
						if(!gameControllerScript.getEchap())
						{
							if(_sens < 0)
							{
								child.transform.RotateAround(new Vector3(0,0,0),Vector3.forward,(angInter1-angInter2));
							}
							else
							{
								child.transform.RotateAround(new Vector3(0,0,0),Vector3.forward,-(angInter1-angInter2));
								// Hoops are set immobile in the else branch only, that is, when
								// _sens is not negative.
								if(gameControllerScript.numMonde == 1) //rotation Hoop (spécifique)
								{
								child.GetComponent<HoopScript>().setImmobile(true);
								}
							}
						}
					}
				}
			}
		}
		else if(cameraOK)
		{
			// cameraOK is cleared here, so this reset runs once after each rotation.
			Camera.main.transform.rotation = new Quaternion (0,0,0,0);
			cameraOK = false;
		}
	}
	//Continuation de la coroutine : 
	public IEnumerator Rotation(int sens)
	{
		_sens = sens; //rotation EST / OUEST
		Camera.main.GetComponent<CameraShake>().Shake(Camera.main.gameObject,0.004f,0.3f,false, 0.0f, 0, false);
		// Velocity is stored before control is removed so Update can restore it after the
		// rotation.
		characterVelocity = character.GetComponent<Rigidbody2D>().velocity;
		charaScript.setIsGone(false);
		charaScript.setControlOK(false);
		soundScript.PlaySound("rotation",-1,0);
		rotate = true;
		
		// Example: with rotationState 1 and sens 1, the target is -90 - 89.9 = -179.9 degrees;
		// with sens -1 it is -0.1; with sens 2 from state 0 it is -179.8.
		nextRotation = Quaternion.AngleAxis(-90*rotationState - 89.9f*sens, new Vector3(0,0,1));
		
		_tempState = rotationState;
		_isLerping = true;
        _timeLerp = Time.time;
		// These snapshots must be taken before the lerp begins, because LerpThis interpolates from
		// them on every step.
		startRotationLevel = level.transform.rotation;
		startRotationCamera = Camera.main.transform.rotation;
		startRotationChara = character.transform.rotation;
		RotationBegin();
		// These static flags are cleared again in finRotation.
		Enemy2Script.rotation = true;
		MissileStalagtiteScript.rotation = true;
		GameController.rotationNow = true;

		
		// Every world-3 enemy is stopped. States 1 to 4 resume with zero speed, state 5 gets back
		// its own speed, and state 0 gets its speed plus its catapult direction.
		if(gameControllerScript.numMonde == 3 && enemy2.transform.childCount != 0) //Déclenchement de la rotation de tous les enemy 2 (spécifique)
		{
			foreach (Transform child in enemy2.transform) //tous les enemy 2 doivent réagir différemment
			{
				Vector2 speedEnemy2 = child.GetComponent<Rigidbody2D>().velocity;
				
				enemy2Script = child.GetComponent<Enemy2Script>();
				child.GetComponent<Rigidbody2D>().velocity = new Vector2 (0,0);
				if(enemy2Script.state == 1 || enemy2Script.state == 3)
				{
					enemy2Script.Rotation(new Vector2 (0,0));
				}
				else if(enemy2Script.state == 2 || enemy2Script.state == 4)
				{
					enemy2Script.Rotation(new Vector2 (0,0));
				}
				else if(enemy2Script.state == 5)
				{
					enemy2Script.Rotation(speedEnemy2);
				}
				else if(enemy2Script.state == 0)
				{
					enemy2Script.RotationCatapulte(speedEnemy2,enemy2Script.GetSensCatapult());
				}
			}
		}

		// Each missile's direction index steps forward one and wraps past 4, so 1→2, 2→3, 3→4 and
		// 4→1.
		if(gameControllerScript.numMonde == 4 && missiles != null && missiles.transform.childCount != 0) //Déclenchement de la rotation velocity missile (spécifique)
		{
			foreach (Transform child in missiles.transform)
			{	
				child.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
				int newSens = child.GetComponent<MissileStalagtiteScript>().GetSens();
				newSens++;
				if(newSens > 4)
				{
					newSens = 1;
				}
				child.GetComponent<MissileStalagtiteScript>().SetSpeed(newSens);
			}
		}

		// World-5 projectiles are stopped here; finRotation gives them back their stored direction
		// as velocity.
		if(gameControllerScript.numMonde == 5 && missiles != null && missiles.transform.childCount != 0)//Déclenchement de la rotation missile (spécifique)
		{
			foreach (Transform child in missiles.transform)
			{	
				child.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
			}
		}

		// RotationUpdate runs halfway through the 0.6 s lerp, so rotationState changes while the
		// level is still turning.
		yield return new WaitForSeconds(0.3f);//après 0.3s : on effectue modification des comportements des ennemis (etat)
		RotationUpdate();

	}

	void LerpThis()
	{
		float timeSinceStarted = Time.time - _timeLerp;
		// Example: 0.15 s after the start gives 0.25. Quaternion.Lerp clamps values above 1, so
		// late frames land exactly on the target.
		float percentageComplete = timeSinceStarted / 0.6f; // Rotation effectué en 0.6s => interpolation entre les angles de 0 à 1
		// The angle to the target is measured before and after this step; their difference is the
		// step's progress, which FixedUpdate and the character orbit both use.
		angInter1 = Quaternion.Angle(level.transform.rotation, nextRotation);
		level.transform.rotation = Quaternion.Lerp(startRotationLevel, nextRotation, percentageComplete);
		if(!GameController.end)
		{
			// The character and camera are turned back toward the identity rotation, which keeps
			// them upright while the level turns.
			character.transform.rotation = Quaternion.Lerp(startRotationChara, Quaternion.AngleAxis(0, new Vector3(0,0,1)), percentageComplete);
		}
		
		Camera.main.transform.rotation =  Quaternion.Lerp(startRotationCamera, Quaternion.AngleAxis(0, new Vector3(0,0,1)), percentageComplete);
		angInter2 = Quaternion.Angle(level.transform.rotation,nextRotation);
		
		if(!charaScript.getIsEnded())
		{
			if(_sens < 0)
			{ 
				// The character is orbited around the origin by the same delta as the level, so it
				// keeps its place on the level; this is skipped once the level has ended.
				character.transform.RotateAround(new Vector3(0,0,0),Vector3.forward,angInter1-angInter2);
			}
			else
			{
				character.transform.RotateAround(new Vector3(0,0,0),Vector3.forward,-(angInter1-angInter2));
			}
		}

		// finRotation runs inside the last physics step of the lerp.
		if (percentageComplete >= 1.0f) 
        {
            _isLerping = false;
            rotate = false;
            cameraOK = true;

            finRotation();

        }
	}

	IEnumerator PowerJump()
	{
		// This ends the powerjump window 0.1 s after control returns.
		yield return new WaitForSeconds(0.1f);
		powerjump = false;
	}

	IEnumerator Scale()
	{
		int i = 1;
		
		while(i<20)
		{
			character.transform.localScale = new Vector3 (character.transform.localScale.x*1.1f,character.transform.localScale.y*1.1f);
			yield return new WaitForSeconds(waitRotate);
			i++;
		}
	}

	public void RotationBegin()
	{
		// Debris is spawned left of and below the camera centre using the camera extents from
		// Start. It is parented to the level so it turns with it, and it is destroyed after 10 s.
		instanceCaillou = Instantiate(prefabCaillou, new Vector3(Camera.main.transform.position.x - ((float)horSizeCamera)/1.5f,Camera.main.transform.position.y - ((float)verSizeCamera)/4,40),new Quaternion(55f,90f,90f,40f)) as GameObject;
		instanceCaillou.transform.parent = level.transform;
		StartCoroutine(DestroyFX(instanceCaillou,10.0f));
		// This turns collisions within layer 12 back on.
		Physics2D.IgnoreLayerCollision(12,12,false);
		// Range(int, int) excludes its upper bound, so this gives 0, 1 or 2. A 0 plays nothing;
		// otherwise the key is the world number, "_destruction" and the number, for example
		// "3_destruction2".
		int sound = UnityEngine.Random.Range(0,3);

		if(sound != 0)
		{
			SoundScript.instance.PlaySound(GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().numMonde+"_destruction"+sound,-1,0);
		}
	}

	IEnumerator DestroyFX(GameObject fx, float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(fx);
	}

	public void RotationUpdate()
	{
		// A centre rotation adds 2 modulo 4: 0→2, 1→3, 2→0 and 3→1.
		if(_sens == 2) //Rotation CENTRE. vraie rotation environ 240°
		{
			if(rotationState<2)
			{
				rotationState+=2;
			}
			else
			{
				rotationState-=2;
			}
		}
		else if(_sens == -1) //rotation OUEST
		{
			// A west rotation steps down and wraps from 0 to 3.
			if(rotationState == 0)
			{
				rotationState = 3;
			}
			else
			{
				rotationState-=1;
			}
		}
		else //rotation EST // tous sauf ceux la
		{
			// An east rotation steps up and wraps from 3 to 0.
			if(rotationState == 3)
			{
				rotationState = 0;
			}
			else
			{
				rotationState+=1;
			}
		}

		//Changements paralax (decors) et fissures
		if(decors != null)
		{
			foreach (Transform child in decors.transform) 
			{
				child.GetComponent<ImageRotationScript>().changeSprite(rotationState);
			}
		}
		if(fissures != null)
		{
			foreach (Transform child in fissures.transform) 
			{
				// Fissures use an index one lower than decors, so state 0 passes -1.
				child.GetComponent<ImageRotationScript>().changeSprite(rotationState-1);
			}
		}
		// Every block gets the direction rather than the state; this requires a "blocs" entry in
		// the array table.
		foreach (GameObject go in Bibliotheque.bibliothequeTab["blocs"])
			{
				go.GetComponent<BlocScript>().changeBloc(_sens);
			}
	}

	void finRotation()
	{
		//change traversables
		if(traversable != null && traversable.transform.childCount != 0)
		{
			foreach (Transform child in traversable.transform) 
			{
				traversableScript = child.GetComponent<TraversableScript>();
				// Traversables swap between state 0 on layer 22 and state 1 on layer 23; other
				// states are left as they are.
				if(traversableScript.state == 0)
				{
					traversableScript.gameObject.layer = 23;
					traversableScript.state = 1;
				}
				else if(traversableScript.state == 1)
				{
					traversableScript.gameObject.layer = 22;
					traversableScript.state = 0;
				}
			}
		}
		//change missiles monde 5
		if(gameControllerScript.numMonde == 5 && spawners.transform.childCount != 0)
		{
			foreach (Transform child in spawners.transform) 
			{
				scriptSpawn = child.GetComponent<Spawner>();
				
				scriptSpawn.ChangeState();
			}
		}
		//change missiles monde 4
		if(gameControllerScript.numMonde == 4 && missilesLaunchers != null && missilesLaunchers.transform.childCount != 0)
		{
			foreach (Transform child in missilesLaunchers.transform) 
			{
				child.GetComponent<LauncherStalagtiteScript>().Rotation();
			}
		}
		//change catapults
		if(bumpers!=null)
		{
			foreach (GameObject go in bumpers)
			{
				if(go.name!="catapult(clone)")
				{
					bumpersScript = go.GetComponent<CatapulteScript>();
					// Catapult state cycles 1→2→3→4→1.
					if(bumpersScript.state == 4)
					{
						bumpersScript.state = 1;
					}
					else
					{
						bumpersScript.state++;
					}
				}
			}
		}
		//reorganisation des points de deplacements des platform slide 1
		if((gameControllerScript.numMonde == 2 || gameControllerScript.numMonde == 6) && movings != null)
		{
			foreach (Transform child in movings.transform) 
			{
				// GetComponentsInChildren includes the object itself at index 0, so index 3 is the
				// fourth Transform in the hierarchy order.
				child.GetComponentsInChildren<Transform>()[3].GetComponent<MovingPlatform>().setNewTarget(false);
			}
		}
		//relancement velocity missile monde 5
		if(gameControllerScript.numMonde == 5 && missiles != null && missiles.transform.childCount != 0)
		{
			foreach (Transform child in missiles.transform)
			{	
				child.GetComponent<Rigidbody2D>().velocity = child.GetComponent<ProjectileScript>().direction;
			}
		}

		// This snaps the target to the nearest multiple of 90 degrees within a ±30-degree band,
		// removing the 0.1-degree shortfall. For example, -179.9 reads as about 180.1 in
		// eulerAngles and becomes 180; 270.1 becomes -90, which is the same orientation.
		Vector3 rot = nextRotation.eulerAngles;
		if((rot.z > -30 && rot.z < 30) || rot.z > 330)
		{
			nextRotation.eulerAngles = new Vector3 (0,0,0);
		}
		if(rot.z > 60 && rot.z < 120 )
		{
			nextRotation.eulerAngles = new Vector3 (0,0,90);
		}
		if(rot.z > 150 && rot.z < 210)
		{
			nextRotation.eulerAngles = new Vector3 (0,0,180);
		}
		if(rot.z > 240 && rot.z < 300)
		{
			nextRotation.eulerAngles = new Vector3 (0,0,-90);
		}

		// The level is set to the snapped angle, replacing the last Lerp result.
		level.transform.rotation = nextRotation;
		MissileStalagtiteScript.rotation = false;
		Enemy2Script.rotation = false;
		rotate = false;

		// redressement decor
		if(decors != null)
		{
			foreach (Transform child in decors.transform) 
			{
				child.GetComponent<ParallaxBackground>().UpdateParallax(rotationState);
			}
		}
		// This must run after RotationUpdate has advanced rotationState, so that the zones for the
		// new state are chosen.
		SpawnNewZoneRotation();

		// on remet les controle et la gravité du perso si le niveau n'est pas terminé provisoirement pour que GameOver soit appellé
		if(!charaScript.getIsEnded())
		{
			charaScript.setIsGone(true);
			charaScript.setControlOK(true);
			powerjump = true;
			StartCoroutine(PowerJump());
			StartCoroutine(FinRotationChara());
		}
		Camera.main.transform.rotation = new Quaternion (0,0,0,0);
		// World enemies are released 0.1 s later, after the character has been handled.
		StartCoroutine(FinRotationEnemy1());
		GameController.rotationNow = false;
	}
	//gestion des acteurs hors cinematique chara:
	IEnumerator FinRotationChara()
	{
		character.GetComponent<Rigidbody2D>().gravityScale = 1;
		// A zero wait still resumes on a later frame, so interpolation and the upright rotation
		// apply after gravity is restored.
		yield return new WaitForSeconds(0.0f);
		character.GetComponent<Rigidbody2D>().interpolation = RigidbodyInterpolation2D.Interpolate;
		character.transform.rotation = new Quaternion (0,0,0,0);
		
		// A back dash that was pending when the rotation started is resumed, and the character is
		// flipped.
		if(charaScript.getRotationBackDash())
		{
			StartCoroutine(charaScript.RotationBackDash());
			charaScript.Flip();
		}
	}
	

	//gestion des acteurs hors cinematique enemy1:
	IEnumerator FinRotationEnemy1()
	{
		yield return new WaitForSeconds(0.1f);
		if(!gameControllerScript.getEchap())
		{

			if(gameControllerScript.numMonde == 1) //liberation des hoops (spécifique)
			{
				// Hoops held immobile during the turn are switched back to their body and marked
				// fallen. Each gets a push and a downward velocity of 10, and its last child
				// Transform's Animator gets "Chute" set.
				foreach (Transform child in worldEnemy.transform){
					child.GetComponent<HoopScript>().ChangeBody(true);
					child.GetComponent<HoopScript>().SetFallen(true);
					child.GetComponent<Rigidbody2D>().AddForce(new Vector2(500,0f));
					child.transform.rotation = new Quaternion (0,0,0,0);
					child.GetComponent<Rigidbody2D>().velocity = new Vector2(0,-10);
					child.GetComponentsInChildren<Transform>()[child.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetBool("Chute", true);
					// A hoop mirrored on x is flipped back.
					if(child.localScale.x == -1)
					{
						child.GetComponent<HoopScript>().Flip(false);
					}
				}
			}
			if(gameControllerScript.numMonde == 2) //liberation des pikien et redemarrage deplacement aleatoire (spécifique)
			{
				// Range(0, 2) returns 0 or 1, so about half of the world-2 enemies flip direction
				// as they resume.
				foreach (Transform child in worldEnemy.transform){
					child.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50,0f));
					child.GetComponent<MegamolonScript>().setImmobile(false);
					child.transform.rotation = new Quaternion (0,0,0,0);
					if(UnityEngine.Random.Range(0,2)>0)
					{
						child.GetComponent<MegamolonScript>().Flip(false);
					}
				}
			}
			if(gameControllerScript.numMonde == 3) //liberation des pikien et redemarrage deplacement aleatoire pour les cythoteks (spécifique)
			{
				foreach (Transform child in worldEnemy.transform){
					child.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50,0f));
					child.GetComponent<CythotekScript>().setImmobile(false);
					child.transform.rotation = new Quaternion (0,0,0,0);
					if(UnityEngine.Random.Range(0,2)>0)
					{
						child.GetComponent<CythotekScript>().Flip(false);
					}

				}
			}
			if(gameControllerScript.numMonde == 4)
			{
				foreach (Transform child in worldEnemy.transform){
					child.GetComponent<Rigidbody2D>().AddForce(new Vector2(-50,0f));
					child.transform.rotation = new Quaternion (0,0,0,0);
				}
			}
			if(gameControllerScript.numMonde == 5) //rien
			{
			}
		}
	}

	void SpawnNewZoneRotation()
	{
		// The list is rebuilt, and only zones whose rotation equals the new rotationState stay
		// active and are told to activate.
		rotationBalls.Clear();
		foreach (Transform child in GameObject.Find("Rotations").transform) 
		{
			rotationBalls.Add(child.gameObject);
			if(child.GetComponent<RotationBall>().rotation == rotationState)
			{
				child.gameObject.SetActive(true);
				child.GetComponent<RotationBall>().Activate(true);
			}
			else
			{
				child.gameObject.SetActive(false);
				child.GetComponent<RotationBall>().Activate(false);
			}
		}
	}

	IEnumerator DestroyRotation()
	{
		yield return new WaitForSeconds(0.5f);
		// This disables the collider on this object after 0.5 s.
		gameObject.GetComponent<Collider2D>().enabled = false;
		
	}
	public bool GetRotate()
	{return rotate;}
	public int GetRotationState()
	{
		return rotationState;
	}
}
