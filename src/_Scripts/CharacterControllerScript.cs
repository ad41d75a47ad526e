/*
 * Drives an auto-running platformer character. Each physics step, FixedUpdate pushes the body
 * sideways at speedDirection * maxSpeed while isGone is set. It probes ground, ceiling, walls,
 * breakable and moving objects with overlap circles and raycasts, and turns the results into wall
 * clings, turn-arounds, ceiling hangs and landing squashes. Update reads the arrow keys and
 * InputManager flags to reverse direction (a backdash when airborne), jump or drop from a ceiling.
 * Coroutines time the short states. Once another script sets isEnded, Update runs a one-time exit
 * sequence ending in CharaDisappear. The static flags (depart, catapulted, isFlip…) are shared by
 * every instance and read or written by other scripts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterControllerScript : MonoBehaviour {

	/// <summary>
	/// True while the character runs. FixedUpdate drives horizontal velocity only while it is set;
	/// StartRun sets it and StopRun clears it.
	/// </summary>
	private bool isGone = false;
	/// <summary>
	/// Sign (+1 right, -1 left) applied to the horizontal velocity and to every forward-looking
	/// probe offset. Flip negates it. Because it starts at 1, FixedUpdate sets depart on its first
	/// step.
	/// </summary>
	public int speedDirection = 1;
	public float maxSpeed = 10f;
	/// <summary>
	/// Once depart is set, FixedUpdate copies one of these two speeds into maxSpeed: speedCeiling
	/// while hanging off the ground, speedGround otherwise.
	/// </summary>
	private float speedGround = 5.3f;
	private float speedCeiling = 6.3f;
	private bool facingRight = true;

	public float _jumpForce = 550f;
	public float wallJumpForce;

	/// <summary>
	/// Extra upward force added when a ground jump starts while falling (vertical velocity below
	/// -0.1), e.g. 550 + 60 = 610 with the default _jumpForce.
	/// </summary>
	private float bonusJump = 60f;
	public bool controlOK = false;
	public bool firstEnded = false;

	public Animator anim;
	public Animator animBouche;

	public GameObject Bouche;
	public GameObject Yeux;

	// PRIVATE VARIABLES --------------

	private bool grounded;
	private Transform groundCheck;
	public float groundRadius;

	public LayerMask whatIsGround;
	public LayerMask whatIsGroundAhead;
	public LayerMask whatIsSolDur;
	public LayerMask whatIsBreakable;
	public LayerMask whatIsCeiling;
	public LayerMask whatIsMovings;

	private bool walled;
	private bool wallJump;
	public LayerMask whatIsWall;
	public float xRay;
	public float yRay;
	public float lengthRay;

	private RaycastHit2D hit;
	private RaycastHit2D hit2;
	private RaycastHit2D hitBreakable;
	private RaycastHit2D hitBreakable2;

	private bool hitCeiled = false;
	private bool hitCeiled2 = false;
	private bool hitMovings = false;

	private bool ceiled;
	private bool isAttach = false;
	private bool ceilJump = false;

	public float yRayCeil;
	public float lengthRayCeil;

	private SoundScript soundScript;

	private GameObject gameController;
	private GameController gameControllerScript;

	private bool _deDos = false;
	private bool groundedAhead;
	/// <summary>
	/// Static, so one value is shared by all instances. Every instance's Start resets it to false.
	/// </summary>
	public static bool depart = false;
	private bool etatSaut = false;
	public static bool catapulted = false;
	public static bool justCatapulted = false;
	public static bool catapultedCeil = false;
	public static bool isFlip = false;
	public GameObject traversable;
	private bool isEnded = false;
	public float waitEnd;

	private float _alpha = 1f;

	// OthersScripts

	private bool jump = false;
	private bool justWallJumped = false;

	private bool onBreakable = false;
	private bool onBreakableAir = false;

	private bool backdash = false;

	private bool isTraversing = false;

	private bool decalCollide = false;

	private bool flat = false;

	private bool crushDetected = false;

	private float waitFlat;

	private float timeShock;

	public float waitRotateBackdash;
	/// <summary>
	/// Backdash ghost counters, reset by RotationBackDash. i counts physics steps during the dash
	/// and j indexes the next ghost; the index expression i-(i-j) is just j.
	/// </summary>
	private int i;
	private int j;

	public bool flipOK = true;

	/// <summary>
	/// Five slots, one per ghost. A ghost spawns every third step of a 0.3 s dash, about five at
	/// Unity's default 0.02 s fixed step. prefabBackdash and prefabBackdashInv need at least as
	/// many entries as ghosts spawned.
	/// </summary>
	private GameObject[] fantome = new GameObject[5];
	public GameObject[] prefabBackdash;
	public GameObject[] prefabBackdashInv;
	public bool IsDialog = false;

	/// <summary>
	/// Position seen at the previous OnTriggerStay2D with an "Object", compared to detect that the
	/// character has stopped moving.
	/// </summary>
	private Vector3 posTemp = new Vector3();

	private bool touchingMoving = false;

	private float speedScenar;

	/// <summary>
	/// Set when the wall check in FixedUpdate has already flipped this step, so the
	/// landing-from-wall block does not flip a second time. CoolDownFlip clears it.
	/// </summary>
	private bool FlipWall1 = false;

	private bool rotationBackDash = false;

	public bool doubleControl = false;

	/// <summary>
	/// When set, landing, wall release and ceiling contact do not restart the run; arrow input and
	/// MoveCharacter(move: true) clear it.
	/// </summary>
	private bool immobile = false;

	// Use this for initialization
	void Start () {
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();

		if(IsDialog){
			animBouche = Bouche.GetComponent<Animator>();
		}
		isAttach = false;

		// Uses the Animator on the last Transform returned by GetComponentsInChildren, the deepest
		// last child in hierarchy order, so the animated object must stay last in the hierarchy.
		anim = gameObject.GetComponentsInChildren<Transform>()[gameObject.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>();
		// Only an object tagged "Player" accepts input from the start; others need setControlOK.
		if(tag == "Player"){
			controlOK = true;
		}

		// Shared static flags are reset here, so a newly started instance also resets them for
		// every other instance.
		depart = false;
		isEnded = false;

		jump = false;
		ceilJump = false;
		hitCeiled = false;
		hitCeiled2 = false;

		backdash = false;

		isTraversing = false;
		
		anim.SetBool("Depart", depart);

		if(IsDialog){
			animBouche.SetBool("IsDialog", IsDialog);
		}
		
		flat = false;
		
		catapulted = false;
		justCatapulted = false;

		flipOK = true;
		justWallJumped = false;
		touchingMoving = false;
		firstEnded = false;

		immobile = false;

		// The ground probe origin is the second child; reordering children breaks ground
		// detection.
		groundCheck = transform.GetChild(1);

		posTemp = new Vector3();
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		if(IsDialog){
			// Integer Random.Range excludes the maximum, so Choice is 1 or 2.
			animBouche.SetInteger("Choice", Random.Range(1, 3));
		}

		timeShock = 0f;
	}

	void FixedUpdate(){
		// A talking character standing still on flat ground shows its mouth at z = -2. HideBouche
		// moves it back to z = 5. Speed selection is skipped on these steps.
		if(IsDialog && grounded && !ceiled && !walled && !backdash && !flat){
			animBouche.transform.localPosition = new Vector3(0f, 0f, -2f);
		} else {
			if(depart){
				if(isAttach && !grounded){
					maxSpeed = speedCeiling;
				} else {
					maxSpeed = speedGround;
				}
			}
		}

		// While GameController.rotationNow is set, neither the run velocity nor any sensing below
		// is updated.
		if(!GameController.rotationNow){
			if(isGone){
				// && binds tighter than ||, so this reads grounded || (wallJump && !backdash), and
				// catapult states always block it.
				if((grounded || wallJump && !backdash) && !catapulted && !justCatapulted){
					GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
				} else if(ceiled && !backdash && !justCatapulted && !catapulted){
					// While hanging, a small upward speed of 2 keeps the body pressed against the
					// ceiling; AttachToCeiling uses the same value with gravity off.
					GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 2f);
				}
			}
		}
		
		if(!isEnded && !GameController.rotationNow){
			
			if(isTraversing){ // Cas spécial si le personnage est sur une porteuse
				// On a traversable platform only whatIsSolDur counts, sampled slightly ahead
				// (+0.025) and behind (-0.085) in the running direction.
				if(Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur)){
					grounded = true;
				} else {
					grounded = false;
				}
			} else {
				// Three probes at +0.025, -0.085 and -0.135 along the running direction let the
				// character stay grounded over small gaps. Ground is ignored during a backdash or
				// while the WallJump animator flag is up.
				if((Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.135f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround) || Physics2D.OverlapCircle(new Vector2(groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround)) && !backdash && !anim.GetBool("WallJump")){
					grounded = true;
				} else if (Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(0f, -1 * lengthRay), 0.2f, whatIsMovings)){
					grounded = true;
				} else {
					grounded = false;
				}
			}
			
			onBreakable = Physics2D.OverlapCircle(transform.position, 0.25f, whatIsBreakable);
			
			
			// Two diagonal rays from the front edge cross each other, one angled down from the
			// upper quarter and one angled up from the lower part. A hit marks a breakable in
			// front, which Jump breaks during a wall jump.
			hitBreakable = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), lengthRay, whatIsBreakable);
			hitBreakable2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), lengthRay, whatIsBreakable);
			
			onBreakableAir = hitBreakable || hitBreakable2;
			
			if(ceiled && isTraversing){ // Cas dans le cas d'une porteuse
				grounded = false;
			}
			
			// Holding jump on a traversable platform lifts the body; any upward speed above 0.5
			// counts as airborne.
			if(GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing){ // cas dans le cas où le jump est beaucoup appuyé sur une porteuse
				grounded = false;
			}
			
			// ##### PHYSICS #####  Gestion du grounded + modification animator
			if(anim != null){
				anim.SetBool("Ground", grounded);
			}
			if(IsDialog){
				animBouche.SetBool("Ground", grounded);
			}
			
			// Ground just ahead (0.135 forward) prevents attaching to a ceiling and ends an
			// ongoing hang in AttachToCeiling.
			groundedAhead = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x + 0.135f * speedDirection, groundCheck.position.y), groundRadius, whatIsGroundAhead);	// Réparation gameobject arrête
			
			// Gestion du ceiled + anim
			hitCeiled = Physics2D.Raycast(new Vector2(transform.position.x - 0.1f, transform.position.y + yRayCeil), new Vector2(0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);
			hitCeiled2 = Physics2D.Raycast(new Vector2(transform.position.x + 0.1f, transform.position.y + yRayCeil), new Vector2(-0.1f, lengthRayCeil + 0.05f), lengthRayCeil, whatIsCeiling);
			ceiled = (hitCeiled || hitCeiled2) && !backdash && !ceilJump; // Gestion du ceiling
			
			if(!grounded && anim != null){
				anim.SetBool("Ceiling", ceiled);			// Mise a jour ceiling
			}
			
			// On the ground the wall rays use the full lengthRay. In the air they are cut to 0.1,
			// so only a wall almost touching the body counts.
			if(grounded){ // Gestion du wallJump quand sur sol
				hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
				hit2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);
			} else {
				hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay), 0.1f, whatIsWall);
				hit2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay), 0.1f, whatIsWall);
			}
			
			
			// A horizontal 0.2 ray ahead also treats moving objects as walls.
			hitMovings = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y), new Vector2(speedDirection / 2f * lengthRay, 0), 0.2f, whatIsMovings);
			
			
			walled = hit || hit2 || hitMovings;

			anim.SetBool("Wall", walled);
			
			Debug.DrawRay(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 4), new Vector2(speedDirection / 2f * lengthRay, -1 * lengthRay));
			Debug.DrawRay(new Vector2(transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2(speedDirection / 2f * lengthRay, 1 * lengthRay));
			
			
			// PLAY
			if(speedDirection != 0 && !depart){
				depart = true;
				anim.SetBool("Depart", depart);
				if(IsDialog){
					animBouche.SetFloat("Speed", maxSpeed);
				}
				if(IsDialog){
					animBouche.SetInteger("Choice", Random.Range(1, 3));
				}
				StartRun();
			}
			
			// WallJump
			if(walled){
				anim.SetBool("WallJump", false);
				
				// Fin du walljump = Flip
				if(((grounded && GetComponent<Rigidbody2D>().velocity.y < 0.2f) || ceiled) && !backdash && flipOK && !catapulted && !justCatapulted){
					isFlip = true;
					FlipWall1 = true;
					StartCoroutine(CoolDownFlip());
					Flip();
				} else if(!catapulted && !justCatapulted){
					if(IsDialog){
						StartCoroutine(HideBouche(0f));
					}
					wallJump = true;
					StopRun();
					
					if(!isAttach && !ceiled){
						GetComponent<Rigidbody2D>().AddForce(new Vector2(100 * speedDirection, 0));
					}
				}
				
				if(!ceiled){
					isAttach = false;
				}
			}
			
			// Retour du wallJump
			if(wallJump && !walled){
				if(IsDialog){
					StartCoroutine(HideBouche(0f));
				}

				if(!justCatapulted && !catapulted && !backdash && justWallJumped){
					GetComponent<Rigidbody2D>().velocity = new Vector2(5f * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
				} else if(!backdash){
					
					GetComponent<Rigidbody2D>().velocity = new Vector2(5 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
				}
			}
			
			// Sol -- Choses qui doivent se faire au bord quand on est au sol
			if(grounded){
				// Landing while flagged crushed through SetCrushed kills the character.
				if(crushDetected){
					gameControllerScript.setCharaIsDead(true);
					soundScript.PlaySound("end_failure");
				}
				anim.SetBool("Ceiling", false);
				stopSound("ceiling hang");
				
				if(!walled){
					catapultedCeil = false;
				}
				isAttach = false;
				ceilJump = false;
				
				// Animation de jump
				if(jump){
					// A landing after being airborne squashes the sprite through Flatten: 0.15 s
					// if moving faster than 0.1 horizontally, 0.05 s otherwise.
					if(depart){
						if(isGone && !immobile){
							StartRun();
						}
						
						if(GetComponent<Rigidbody2D>().velocity.x > 0.1 || GetComponent<Rigidbody2D>().velocity.x < -0.1){
							waitFlat = 0.15f;
						} else {
							waitFlat = 0.05f;
						}
					} else {
						waitFlat = 0.05f;
					}
					jump = false;
					StartCoroutine(Flatten(waitFlat));
				}
			}
			
			// Landing from a wall cling. The character turns around if still touching the wall and
			// not rising, but not when the block above already flipped it this step (FlipWall1).
			// Then the run resumes.
			if(grounded && wallJump){
				if(walled && !backdash && flipOK){
					if(GetComponent<Rigidbody2D>().velocity.y < 0.5f && !catapulted){
						isFlip = true;
						StartCoroutine(CoolDownFlip());
						if(!FlipWall1){
							Flip();
						}
					}
				}
				
				wallJump = false;
				
				if(!immobile){
					StartRun();
				}
			}
			
			// Plafond
			if(ceiled && !isAttach && !groundedAhead && !catapultedCeil){
				if(IsDialog){
					StartCoroutine(HideBouche(0f));
				}
				
				if(wallJump){
					wallJump = false;
				}
				catapulted = false;
				if(!immobile){
					
					if(depart){
						StartRun();
					}
					
					StartCoroutine(AttachToCeiling());
				}
			}
			
			// Anim
			if(!grounded && !ceiled && tag == "Player"){
				stopSound("ceiling hang");
				jump = true;
			}
			
			if(backdash){
				i++;
				// Every third step of a dash spawns a ghost copy at z = 5, picked from the prefab
				// set that matches the current facing. DestroyFantomes removes each one after 0.5
				// s.
				if(i%3 == 0 && !isEnded){
					if(transform.localScale.x == 1){
						fantome[i-(i-j)] = Instantiate(prefabBackdash[i-(i-j)], new Vector3(transform.position.x, transform.position.y, 5), transform.rotation) as GameObject;
					} else if(transform.localScale.x == -1) {
						fantome[i-(i-j)] = Instantiate(prefabBackdashInv[i-(i-j)], new Vector3(transform.position.x, transform.position.y, 5), transform.rotation) as GameObject;
					}
					
					fantome[i-(i-j)].transform.parent = transform.parent;
					
					StartCoroutine(DestroyFantomes(fantome[i-(i-j)]));
					
					j++;			
				}
				// Holds a sideways speed of 4 for the whole dash, replacing the -3 kick set by
				// RotationBackDash.
				GetComponent<Rigidbody2D>().velocity = new Vector2(4 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);			
			}
		}
	}
	
	/// <summary>
	/// StartCoroutine runs this body up to the first yield immediately. The kick therefore uses
	/// speedDirection from before the caller flips, so -3 times the old direction points the new
	/// way, with 4 upward. backdash stays true for 0.3 s.
	/// </summary>
	public IEnumerator RotationBackDash(){
		i = 0;
		j = 0;
		rotationBackDash = false;
		if(IsDialog){
			StartCoroutine(HideBouche(0f));
		}
		GetComponent<Rigidbody2D>().velocity = new Vector2(-3 * speedDirection, 4f);
		
		backdash = true;
		anim.SetBool("Wall", false);
		playSound("dash");
		yield return new WaitForSeconds(0.3f);
		backdash = false;
	}
	
	void Update(){
		if(anim != null){
			// The cast to int truncates, e.g. 3.7 becomes 3 and -0.5 becomes 0.
			anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
		}
		if(IsDialog){
			animBouche.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
		}
		if(!isEnded && !GameController.rotationNow && !GameController.echap){
			anim.SetBool("Backdash", backdash);
			anim.SetBool("Flat", flat);
			
			// CONTROLS -------------------------------------------------	
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				// Accepted when facing right, or when stopped while already facing left. Airborne
				// presses trigger a backdash; on ground or ceiling only a sound plays.
				if((!facingRight && !isGone) || facingRight){
					if(controlOK && !backdash){
						if(!grounded && !ceiled && !GameController.rotationNow){
							StartCoroutine(RotationBackDash());
						} else {
							soundScript.PlaySound("changeArrow");
						}
						// A stopped character turns to face left if needed and starts running. A
						// running one flips, and speedDirection is then forced to -1 in either
						// case.
						if(!isGone){
							if(transform.localScale.x == 1){
								Flip();
							}
							immobile = false;
							StartRun();
						} else {
							Flip();
						}
						speedDirection = -1;
					}
				}
			}
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				if((facingRight && !isGone) || !facingRight){
					if(controlOK && !backdash){
						if(!grounded && !ceiled && !GameController.rotationNow){
							StartCoroutine(RotationBackDash());
						} else {
							soundScript.PlaySound("changeArrow");
						}
						if(!isGone){
							if(transform.localScale.x == -1){
								Flip();
							}
							immobile = false;
							StartRun();
						} else if(depart){
							Flip();
						}
						speedDirection = 1;
					}
				}
			}
			
			if(InputManager.instance.changeKey && controlOK && !backdash){ // Le joueur appuie sur entrée pour changer de direction
				// Resets the direction to the current facing, so the Flip below reverses it. A
				// stopped character on ground or ceiling instead starts running the way it faces.
				speedDirection = (int)transform.localScale.x;
				if(!grounded && !ceiled && !GameController.rotationNow){
					StartCoroutine(RotationBackDash());
				} else {
					playSound("changeArrow");
				}
				if(depart){
					if(!isGone && (grounded || ceiled)){
						immobile = false;
						StartRun();
					} else {
						Flip();
					}
				} else if(!depart){
					if(transform.localScale.x == -1){
						Flip();
					}
				}
			}
			
			// Wall jump & saut quand on touche le sol
			if(grounded || (wallJump && walled)){
				if(!ceiled && InputManager.instance.jumpKey && !backdash && controlOK){
					if(IsDialog){
						StartCoroutine(HideBouche(0.15f));
					}
					Jump(_jumpForce);
				}
			}
			
			// Saut dans le cas ou on est au plafond
			if(isAttach && InputManager.instance.jumpKey && controlOK){
				CeilJump();
			}
		} else if(isEnded && !firstEnded){
			for(int i = 0 ; i < GetComponents<Collider2D>().Length ; i++){
				Destroy(GetComponents<Collider2D>()[i]);
			}
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			GetComponent<Rigidbody2D>().gravityScale = 0;
			StopRun();
			backdash = false;
			if(anim != null && !gameControllerScript.getCharaIsDead()){
				anim.SetBool("Backdash", backdash);
				anim.SetInteger("NumAnimScenario", -10);
				anim.SetInteger("Expression", 5);
				setBouche(1);
			}
			
			StartCoroutine(CharaDisappear());
			stopSound("running");
			stopSound("ceiling hang");
			
			if(GameObject.Find("CanvasDialoguevridniX") != null && name == "vridniX"){
				StartCoroutine(FadeBulle());
				if(gameControllerScript.GetTypeEnd() == 1){
					GetComponentsInChildren<Transform>()[1].gameObject.GetComponent<Renderer>().enabled = false;
				}
			}
			firstEnded = true;
		} else if(GameController.rotationNow && InputManager.instance.changeKey){
			rotationBackDash = true;
		}
	}

	/// <summary>
	/// Each pass lowers _alpha by 0.04 on the bubble image and its text, then starts itself again.
	/// From 1 it takes 25 passes to reach zero. _alpha is never reset, so a second fade starts from
	/// where the first stopped.
	/// </summary>
	public IEnumerator FadeBulle(){ // Faire disparaitre la bulle lors de l'animation finale
		GameObject bulle = GameObject.Find("CanvasDialoguevridniX").GetComponentsInChildren<Transform>()[1].gameObject;
		if(bulle.GetComponent<Image>().color.a > 0){
			_alpha -= 0.04f;
			bulle.GetComponent<Image>().color = new Color(bulle.GetComponent<Image>().color.r, bulle.GetComponent<Image>().color.g, bulle.GetComponent<Image>().color.b, _alpha);
			bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color = new Color(bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.r, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.g, bulle.GetComponentsInChildren<Transform>()[1].GetComponent<Text>().color.b, _alpha);
			yield return new WaitForSeconds(0.001f);
			StartCoroutine(FadeBulle());
		}
	}

	/// <summary>
	/// Breaks a breakable under the character if any. It sets ceilJump, which forces ceiled false
	/// on the next step and ends the AttachToCeiling loop. Gravity is restored. With stop set,
	/// velocity is also zeroed.
	/// </summary>
	public void CeilJump(bool stop = false){
		if(onBreakable){
			Physics2D.OverlapCircle(transform.position, 0.25f, whatIsBreakable).transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
		}
		if(IsDialog){
			StartCoroutine(HideBouche(0f));
		}
		ceilJump = true;
		GetComponent<Rigidbody2D>().gravityScale = 1;
		
		playSound("quit_ceiling");
		if(stop){
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		}
	}

	public void Jump(float jumpForce){
		anim.SetBool("Ground", false);
		anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
		// Wall jump: a breakable hit by the front rays is broken first. Velocity is reset to (0,
		// 2) before adding wallJumpForce and the jump force, so the earlier cling push does not
		// add up. The closing Flip faces away from the wall.
		if(wallJump){
			if(onBreakableAir){
				if(hitBreakable){
					hitBreakable.collider.transform.parent.GetComponent<Breakable>().GoBreak();
				} else if(hitBreakable2){
					hitBreakable2.collider.transform.parent.GetComponent<Breakable>().GoBreak();
				}
			}
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 2);
			GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 0));
			GetComponent<Rigidbody2D>().AddForce(new Vector2(wallJumpForce, jumpForce));
			anim.SetBool("WallJump", true);
			anim.SetBool("Wall", false);
			
			StartCoroutine(WallJumpFalse());
			
			anim.SetBool("Ground", false);
			
			ceilJump = false;
			
			justWallJumped = true;
			
			StartRun();
			playSound("jump");
			Flip();
		} else {
			if(onBreakable){
				Physics2D.OverlapCircle(transform.position, 0.25f, whatIsBreakable).transform.parent.gameObject.GetComponent<Breakable>().GoBreak();
			}
			// Ground jump: falling slightly adds bonusJump so that late presses still reach the
			// normal height.
			if(GetComponent<Rigidbody2D>().velocity.y < -0.1f){
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce + bonusJump));
			} else {
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
			}

			playSound("jump");
		}
	}

	/// <summary>
	/// Keeps isFlip raised for 0.2 s after a wall turn-around.
	/// </summary>
	private IEnumerator CoolDownFlip(){
		yield return new WaitForSeconds(0.2f);
		isFlip = false;
		FlipWall1 = false;
	}

	/// <summary>
	/// Moves the mouth behind the sprite (z = 5) after the given delay; FixedUpdate brings it back
	/// to -2.
	/// </summary>
	private IEnumerator HideBouche(float waitvalue){
		yield return new WaitForSeconds(waitvalue);
		animBouche.transform.localPosition = new Vector3(0f, 0f, 5f);
	}

	private IEnumerator WallJumpFalse(){
		yield return new WaitForSeconds(0.1f);
		anim.SetBool("WallJump", false);
	}

	private void WaitForMilliSeconds(float ms){
		float startTime = 0;
		float currTime = 0;
		ms /= 1000;
		startTime = Time.time;
		currTime = startTime;
		for(int i = 0 ; i < 10 ; i++){
			currTime = Time.time;
			Debug.Log(currTime);
		}
	}

	/// <summary>
	/// Each backdash ghost lives 0.5 s.
	/// </summary>
	private IEnumerator DestroyFantomes(GameObject fantome){
		yield return new WaitForSeconds(0.5f);
		Destroy(fantome);
	}

	/// <summary>
	/// Dead: only the death animation plays. Otherwise the character spirals into the object tagged
	/// "Zone_Exit", which must exist. Over 50 steps it covers 5% of the remaining distance each
	/// step, with the rotation increment growing by 2 degrees per step and the scale shrinking by
	/// 1% per step (0.99^50 ≈ 0.61). It is then moved away and destroyed.
	/// </summary>
	private IEnumerator CharaDisappear(){
		if(gameControllerScript.getCharaIsDead()){
			anim.SetBool("Mort", true);
			yield return new WaitForSeconds(0.1f);
		} else {
			gameControllerScript.setExitIsTouched(false);
			for(int i = 0 ; i < 50 ; i++){
				transform.position = Vector3.Lerp(transform.position, new Vector3(GameObject.FindGameObjectWithTag("Zone_Exit").transform.position.x, GameObject.FindGameObjectWithTag("Zone_Exit").transform.position.y, transform.position.z), 0.05f);
				GetComponent<Rigidbody2D>().gravityScale = 0f;
				GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
				transform.Rotate(Vector3.forward * i * 2f);
				transform.localScale = new Vector3(transform.localScale.x * 0.99f, transform.localScale.y * 0.99f, 1f);
				yield return new WaitForSeconds(waitEnd);
			}
			transform.position = new Vector3(-999f, 999f);

			isEnded = false;
			SwitchController.RemoveSwitch("hideBouche");
			
			if(Camera.main.GetComponent<AudioListener>() != null){
				Camera.main.GetComponent<AudioListener>().enabled = true;
			}
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// The loop resumes every frame while hanging. It holds an upward speed of 2 with gravity off
	/// and keeps the hang sound playing. On exit, a normal release launches sideways at full speed
	/// before gravity is restored.
	/// </summary>
	private IEnumerator AttachToCeiling(){
		isAttach = true;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 5));
		while(ceiled && !ceilJump && !isEnded && !groundedAhead && !catapulted && !justCatapulted && !grounded){
			if(!grounded && !catapulted){
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 2f); // Lié à Update
			}
			GetComponent<Rigidbody2D>().gravityScale = 0;
			
			if(!grounded && !GameController.echap){
				playSound("ceiling hang");
			} else {
				stopSound("ceiling hang");
			}
			
			yield return new WaitForSeconds(0);
		}
		if(!catapulted && !catapultedCeil){
			GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, 0f);
		}
		GetComponent<Rigidbody2D>().gravityScale = 1;
		stopSound("ceiling hang");
		isAttach = false;
	}

	private IEnumerator Flatten(float value){
		flat = true;
		yield return new WaitForSeconds(value);
		flat = false;
	}

	/// <summary>
	/// Negates the direction and mirrors the sprite through a negative x scale, so localScale.x is
	/// the facing that the input code reads.
	/// </summary>
	public void Flip(){
		speedDirection = speedDirection * -1;
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	
	public void FlipImage(Transform t){
		Vector3 theScale = t.localScale;
		theScale.x *= -1;
		t.localScale = theScale;
	}

	/// <summary>
	/// Zeroes horizontal speed unless the end sequence has started, then clears isGone so
	/// FixedUpdate stops driving the body.
	/// </summary>
	public void StopRun(){
		if(anim != null){
			anim.SetFloat("Speed", 0);
		}
		if(!isEnded){
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		}
		isGone = false;
	}

	/// <summary>
	/// With move set, it faces and runs in the given direction at the given ground speed. Without
	/// it, -1 only flips relative to the current facing and no speed changes.
	/// </summary>
	public void MoveCharacter(int sens = 1, float speed = 5.3f, bool move = false){
		if(move){ // Cas où le personnage n'a pas bougé pendant la phase d'intro
			immobile = false;
			if((sens == -1 && transform.localScale.x == 1) || (sens == 1 && transform.localScale.x == -1)){
				Flip();
			}
			speedDirection = sens;
			speedGround = speed;
		} else {
			if(sens == -1){
				Flip();
			}
		}
		StartRun();
	}

	public void StartRun(){
		isGone = true;
		anim.SetFloat("Speed", 1);
	}
	
	/// <summary>
	/// Two consecutive stay callbacks against an "Object" with the same position (within 0.001 per
	/// axis) mean the character is blocked, so it turns around.
	/// </summary>
	private void OnTriggerStay2D(Collider2D other){
		if(other.tag == "Object"){
			if(CheckPosition(transform.position, posTemp)){
				Flip();
			}
			posTemp = transform.position;
		}
	}
	
	private void OnTriggerEnter2D(Collider2D other){
		// Obstacles turn the character around only when it touches them on the ground.
		if(other.tag == "Obstacles" && grounded){
		    Flip();
		}
		if(other.tag == "Walls"){
			touchingMoving = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other){
		if(other.tag == "Walls"){
			touchingMoving = false;
		}
	}

	/// <summary>
	/// Open interval: positions exactly 0.001 apart on an axis do not match.
	/// </summary>
	private bool CheckPosition(Vector3 object1, Vector3 object2){
		if(object1.x > object2.x - 0.001f && object1.x < object2.x + 0.001f && object1.y > object2.y - 0.001f && object1.y < object2.y + 0.001f){
			return true;
		} else {
			return false;
		}
	}

	public void playSound (string value){
		soundScript.PlaySound(value);
	}

	public void stopSound(string value){
		soundScript.StopSound(value);
	}

	public bool getIsGone(){
		return isGone;
	}

	public void setIsGone(bool value){
		isGone = value;
	}

	public bool getControlOK(){
		return controlOK;
	}

	public void setControlOK(bool value){
		controlOK = value;
	}

	public bool getIsEnded(){
		return isEnded;
	}

	public void setIsEnded(bool value){
		isEnded = value;
	}

	public bool getIsGrounded(){
		return grounded;
	}

	public bool getIsCeiled(){
		return ceiled;
	}

	public int getSpeedDirection(){
		return speedDirection;
	}

	public void setSpeedDirection(int value){
		speedDirection = value;
	}

	public bool getIsTraversing(){
		return isTraversing;
	}

	public void setIsTraversing(bool value){
		isTraversing = value;
	}

	public bool GetIsAttach(){
		return isAttach;
	}

	public void setDepart(bool value){
		depart = value;
	}

	public void setJump(bool value){
		jump = value;
	}

	public bool getRotationBackDash(){
		return rotationBackDash;
	}

	public Transform GetGroundCheck(){
		return groundCheck;
	}

	/// <summary>
	/// Drives the IsDialog flag on the Animator of the first child in hierarchy order.
	/// </summary>
	public void setBouche(int value){
		if(gameObject != null){
			if(value == 1){
				GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", true);
			} else {
				GetComponentsInChildren<Transform>()[1].GetComponent<Animator>().SetBool("IsDialog", false);
			}
		}
	}

	public void NextAction(int numCutscene){
		// Hands control back to the cutscene object named "Manager_" followed by the number.
		StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(0f, "Character"));
	}

	public void DialogueDos(int value){ // Mettre a jour l'animator afin de pouvoir faire les cutscenes me permettant de commencer le jeu
		if(value == 1){
			anim.SetInteger("NumAnimScenario", 1);
		}
	}

	public void SetCrushed(bool value){
		crushDetected = value;
	}

	public GameController GetGameControllerScript(){
		return gameControllerScript;
	}

	public SoundScript GetSoundScript(){
		return soundScript;
	}

	public void SetImmobile(bool value){
		immobile = value;
	}

	public void SetSpeedGround(float value){
		speedGround = value;
	}
}
