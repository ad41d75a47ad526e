using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Walker that moves along speedDirection, turns back at ledges, walls and "Obstacles" triggers,
/// and jumps when a side ray meets whatIsVridniX. Horizontal speed is only driven while isGone is
/// true.
/// </summary>
public class BabidabouwiScript : EnemyScript {
	private bool facingRight = true;
	private bool isGone;
	public int speedDirection; //direction de babydoo au départ (-1 ou 1)
	public float wallJumpForce; // force de renvoie quand il touche un mur
	public bool controlOK; //savoir si on active le controle ou pas
	
	private Animator anim;
	
	//grounded
	private bool grounded;
	public Transform groundCheck;
	public float groundRadius ; //petite distance d'erreur
	public LayerMask whatIsGround;
	public LayerMask whatIsGroundAhead;
	public LayerMask whatIsSolDur;
	public LayerMask whatIsVridniX; //deplacement de plateforme grounded

	//wall
	private bool walled;
	private bool wallJump;
	public LayerMask whatIsWall;

	//debut rayon raycast
	public float xRay;
	public float yRay;
	public float lengthRay;
	//fin raycast

	private RaycastHit2D hit;
	private RaycastHit2D hit2;
	private RaycastHit2D hitVridniX1;
	private RaycastHit2D hitVridniX2;
	private bool groundedAhead;
	private bool vridniXAhead;

	private bool etatSaut;

    //pour la catapulte
    public static bool catapulted;
    public static bool justCatapulted;
    public static bool catapultedCeil;
    public static bool isFlip;

    //pour le sol temporaire
    public GameObject traversable;
	private bool isEnded;  //pour la fin
	public float waitEnd;  //temps d'attente pour que les scripts se terminent correctement
	private bool jump;  //booleen pour le saut bondissant
	private bool justWallJumped;  //pour le wallJump sur les mur arretant le personnage
	private bool isTraversing;  //voir s'il est sur un groundTemporaire
	private bool decalCollide;  //pour éliminer les bug de collision avec la terre 
	private bool flat;  //pour savoir s'il est encore applati ou pas
	private float waitFlat;  //pour attendre appres l'applatissement du sprite
	public bool flipOK; //voir si la personne flip, pour ne pas faire coincer la personne
	private bool immobile;  //pour le rendre immobile au démarage
	public float lengthRayVridniX;  //taille du raycast
	
	//variable pour les scripts de cutscene
	public static bool depart = false;  //si la musique démarre, depart passe à vrai
	private bool isScenar;  //pour les scripts de scenarisation
	private float speedScenar;  //pour la vitesse de deplacement de la scenarisation
	private Vector3 posTemp;

	public bool IsDialog;
	private bool touchingMoving; //savoir s'il se touche lui même
	private bool FlipWall1;

	public float _jumpForce = 550;
/*=====================================================================
 * 	Fonctions Generales
 * ===================================================================*/
	// Use this for initialization
	void Start () {
		//initialise les différentes variables
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController> ();
		anim = GetComponent<Animator>();

        controlOK = true;
		isEnded = false;
		jump = false;
		isTraversing = false;
        isScenar = false;
        immobile = false;
        flat = false;
        catapulted = false;
		justCatapulted = false;
		flipOK = true;
		justWallJumped = false;
        touchingMoving = false;

        posTemp = new Vector3();

        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        // The player and this enemy pass through each other instead of pushing one another.
        Physics2D.IgnoreCollision(GetComponent<Collider2D>(), Bibliotheque.bibliotheque["character"].GetComponent<Collider2D>());

        // With isScenar false here, StartRun only sets isGone; its arguments are ignored.
        speedDirection = sens;
        StartRun(1, 5.3f);

        if (maxSpeed > 0) {
			anim.SetBool ("Depart", true);
		}

	}
	
	void FixedUpdate(){

        // maxSpeed is overwritten only in scenario mode or after depart; before that it keeps its
        // inherited value.
        if (isScenar)
        {
            maxSpeed = speedScenar;
        }
        else
        if (depart)
        {
            maxSpeed = speed;
        }
		
		// Horizontal velocity is only imposed on the ground or in wallJump mode, and never during
		// a jump cooldown or a catapult, so airborne motion keeps its momentum.
		if (!GameController.rotationNow && !immobile) {
            if (isGone)
            {
                if (grounded || wallJump)
                {
                    if (!catapulted && !justCatapulted && !jump)
                    {
                        GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
                    }
                }
            }
		}

		
		if (!isEnded) {
			if (!GameController.rotationNow) {	
				
				//on regarde s'il est en isTraversing
				if (isTraversing) {
					// On temporary ground only whatIsSolDur counts. The probes sit 0.025 ahead and
					// 0.085 behind, mirrored by speedDirection after a Flip.
					if (Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur)
					    || Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsSolDur)) {
						grounded = true;
					} else {
						grounded = false;
					}
				} else {
					grounded = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x + 0.025f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround)
						|| Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x - 0.135f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround)
						|| Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x - 0.085f * speedDirection, groundCheck.position.y), groundRadius, whatIsGround);
				}
				
				//on vérifie s'il saute pour le passage temporaire
				if (GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing) {
					grounded = false;
				}
					
				// This probe sits 0.235 ahead of groundCheck. Standing on ground with nothing
				// ahead means a ledge, so it turns back.
				groundedAhead = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x + 0.235f * speedDirection, groundCheck.position.y), groundRadius, whatIsGroundAhead);

				if (grounded && !groundedAhead) {
					Flip();
				}
				
				//debut raycast
				hit = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2 (speedDirection / 2f * lengthRay, -1 * lengthRay), lengthRay, whatIsWall);
				hit2 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2.5f), new Vector2 (speedDirection / 2f * lengthRay, 1 * lengthRay), lengthRay, whatIsWall);

				walled = hit || hit2;

				// Horizontal rays in front and behind, at 1/2.4 of the height above centre. Jump
				// runs on every physics step while either ray hits.
				hitVridniX1 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.4f), new Vector2 (speedDirection / 2f * lengthRayVridniX, 0), lengthRayVridniX, whatIsVridniX);
				hitVridniX2 = Physics2D.Raycast (new Vector2 (transform.position.x - GetComponent<Collider2D>().bounds.size.x / 2.5f * speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2.4f), new Vector2 (-speedDirection / 2f * lengthRayVridniX, 0), lengthRayVridniX, whatIsVridniX);

				if (hitVridniX1 || hitVridniX2) {
					Jump (_jumpForce);
				}

				//debut jeu
				if (speedDirection != 0 && !depart && !isScenar) {
					depart = true;
					StartRun (1, 5.3f);
				}
				
				
				if (walled) {
					if (grounded) {
						// On the ground a wall turns it around. FlipWall1 stops the landing block
						// below from flipping a second time within the 0.2 s cooldown.
						if (GetComponent<Rigidbody2D>().velocity.y < 0.2f && flipOK && !catapulted && !justCatapulted) {
                            isFlip = true;
                            FlipWall1 = true;
                            StartCoroutine (CoolDownFlip ());
							Flip ();
						} else if (!catapulted && !justCatapulted) {
							// Otherwise it enters wallJump mode. StopRun clears isGone, so the
							// speed set in the first block no longer applies.
							wallJump = true;
							StopRun ();
							
						}
					} else {
						if (!catapulted && !justCatapulted) {
							wallJump = true;
							StopRun ();
						}
					}
				}

				if (wallJump) {
					if (!walled) {
						if (!justCatapulted) {
							if (!catapulted) {
								if (justWallJumped) {
									GetComponent<Rigidbody2D>().velocity = new Vector2 (5f * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
								}
							}
						}
					}
				}
			
				// Every grounded step re-arms isGone and starts a new Flatten coroutine. The wait
				// is 0.15 s when moving faster than 0.1 horizontally, otherwise 0.05 s.
				if (grounded) {
					if (!walled) {
						catapultedCeil = false;
                    }
                    if (depart)
                    {
                        StartRun(1, 5.3f);
                        if (GetComponent<Rigidbody2D>().velocity.x > 0.1 || GetComponent<Rigidbody2D>().velocity.x < -0.1)
                        {
                            waitFlat = 0.15f;
                        }
                        else
                        {
                            waitFlat = 0.05f;
                        }
                    }
                    else
                    {
                        waitFlat = 0.05f;
                    }
					StartCoroutine (Flatten(waitFlat));
				}
				
				
				// Landing ends wallJump mode. It flips only if the wall is still there and the
				// first flip path has not already turned it.
				if (grounded && wallJump) {
					if (walled && flipOK) {
						if (GetComponent<Rigidbody2D>().velocity.y < 0.5f && !catapulted) {
                            isFlip = true;
                            StartCoroutine (CoolDownFlip ());
							if (!FlipWall1) {
								Flip ();
							}
						}
					}
					wallJump = false;
					StartRun (1, 5.3f);
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {
        
	}
	
	//pour faire sauter Pixi
	public void Jump (float jumpForce)
	{
		// Velocity is zeroed first, so the X part of the force below is always 0 and the jump is
		// purely vertical from rest.
		GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		jump = true;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(-GetComponent<Rigidbody2D>().velocity.x, jumpForce));
		StartCoroutine(CoolDownJump());
	}
	
	//attendre entre deux sauts
	IEnumerator CoolDownJump () {
		yield return new WaitForSeconds (0.1f);
		jump = false;
	}

	/// <summary>
	/// Clears the shared isFlip flag 0.2 s after any flip started this cooldown, even if another
	/// instance set it.
	/// </summary>
	IEnumerator CoolDownFlip () {
        yield return new WaitForSeconds(0.2f);
		isFlip = false;
        FlipWall1 = false;
    }
	
	//appel pour la méthode d'arret
	public IEnumerator StopBabidabouwi (bool bulle = false)
	{
		
		anim.SetBool ("Depart", false);
		immobile = true;
		
		yield return new WaitForSeconds (2);
		
		anim.SetBool ("Depart", true);
		if (!bulle) {
			if (Random.Range (0, 2) == 1) {
				Flip ();
			}
		} else {
			Vector3 theScale = transform.localScale;
			
			// Matches only when scale.x is exactly 1 or -1; any other scale is left as is.
			if ((sens == -1 & theScale.x == 1) || (sens == 1 & theScale.x == -1))
			{
				theScale.x *= -1;
			}
			
			transform.localScale = theScale;
		}
		immobile = false;
	}
	
	//pour attendre entre deux wallJump
	IEnumerator WallJumpFalse()
	{
		yield return new WaitForSeconds(0.1f);
	}
	
	//pour attendre entre l'applatissement du sprite
	IEnumerator Flatten(float value){
		flat = true;
		yield return new WaitForSeconds (value);
		flat = false;
	}
	
	//reverse the direction of the hero
	public void Flip ()
	{
		// A speedDirection of 0 stays 0.
		speedDirection *= -1;
		facingRight = !facingRight;
		//reverse the direction the hero is facing
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	
	//pour faire flip les images sauf le personnage
	public void FlipImage(Transform t){
		Vector3 theScale = t.localScale;
		theScale.x *= -1;
		t.localScale = theScale;
	}

	//arretter le deplacement pour dialogues
	public void StopRun(){
        if (!isEnded)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, GetComponent<Rigidbody2D>().velocity.y);
        }
        isGone = false;
	}
	
	//re-demarrer le deplacement pour d'autres scénes
	public void StartRun(int sens = 1, float speed = 5.3f){
        if (isScenar)
        {
            speedScenar = speed;
            if (sens == -1)
            {
                Flip();
            }
        }

        isGone = true;
	}

	void OnTriggerStay2D (Collider2D other)
	{
		// Horizontal motion is cancelled on every step spent inside a "Walls" trigger unless
		// catapulted.
		if (other.tag == "Walls" && !catapulted)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, GetComponent<Rigidbody2D>().velocity.y);
		}
		
		if (other.tag == "Object")
		{
			// If the position has not moved since the previous "Object" trigger step, it is stuck
			// and turns. posTemp starts at the origin.
			if (CheckPosition(transform.position, posTemp))
			{
				Flip();
			}
			
			posTemp = transform.position;
		}
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.tag == "Obstacles")
		{ 
			if (grounded)
				Flip();
		}

		if (other.tag == "Walls") {
			touchingMoving = true;
		}
	}

	void OnTriggerExit2D (Collider2D other)
	{
		if (other.tag == "Walls") {
			touchingMoving = false;
		}
	}
	
	//pour vérifier si les positions sont les mêmes
	bool CheckPosition (Vector3 object1, Vector3 object2)
	{
		// The tolerance is strictly ±0.001 on X and Y; Z is ignored.
		if (object1.x > object2.x - 0.001f && object1.x < object2.x + 0.001f)
		{
			if (object1.y > object2.y - 0.001f && object1.y < object2.y + 0.001f)
			{
				return true;
			}
		}
		return false;
	}

	public void playSound(string value)
	{
		soundScript.PlaySound (value, -1, 0);
	}
	
	public void stopSound(string value)
	{
		soundScript.StopSound (value, 0);
	}

	/*=====================================================================
	 * 	Getter Setter
	 * ===================================================================*/

	public bool getIsGone () {
		return isGone;
	}

	public void setIsGone (bool value) {
		isGone = value;
	}

	public bool getControlOK () {
		return controlOK;
	}

	public void setControlOK (bool value) {
		controlOK = value;
	}

	public bool getIsEnded () {
		return isEnded;
	}

	public void setIsEnded (bool value) {
		isEnded = value;
	}

	public bool getIsGrounded () {
		return grounded;
	}

	public int getSpeedDirection () {
		return speedDirection;
	}

	public void setSpeedDirection (int value) {
		speedDirection = value;
	}

	public bool getIsTraversing () {
		return isTraversing;
	}
	
	public void setIsTraversing (bool value) {
		isTraversing = value;
	}

    public void setIsScenar(bool value)
    {
        isScenar = value;
    }

    public void setDepart(bool value)
    {
        depart = value;
    }

    public void setImmobile (bool value)
    {
        immobile = value;
    }
}
