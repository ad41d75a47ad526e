/*
 * Drives a walking enemy. Start picks or applies a facing from sens. Each frame, Update sets
 * horizontal velocity: maxSpeed on ground, or maxSpeed + 2 when standing on an enemy. It turns the
 * enemy around at ledges and walls found by raycasts, and sets the below and belowCeiling flags
 * from the character's height. FixedUpdate jolts the enemy after 2 seconds of near standstill and
 * calls StopHoop after 6 to 9 seconds of walking. The immobile flag, read by both update methods,
 * is changed only by StopHoop and by the delayed GoImmobile coroutine.
 */
using UnityEngine;
using System.Collections;

public class AlphaScript : EnemyScript {

	private RaycastHit2D hit;
	private RaycastHit2D hitWall1;
	private RaycastHit2D hitWall2;
    private Vector2 vect;

    private bool grounded;
    private bool enemyBelow;
    private bool stop;

    public bool below;
    public bool belowCeiling;
    
    private float timeElapsed;
    private float timeStop;
    private int timeMaxStop;
    public LayerMask whatIsWall;
    public LayerMask whatIsGround;
    public LayerMask whatIsEnemy;
    public Transform groundCheck;

    private GameObject hat;

    public bool catapulted;
    public bool justCatapulted;

    private bool immobile;

    private bool wasOnTop;

    private float maxSpeed2;
    private Animator anim;


	void Start () {

		// A sens of 0 means no direction was set, so one is drawn at random with even odds. A
		// preset -1 gets the same flip as a random -1.
		if (sens == 0) {
			if (Random.Range(0, 2) == 1) {
				sens = -1;
				Flip(true);
			} else {
				sens = 1;
			}
		} else if (sens == -1) {
			Flip(true);
		}
		
		character = Bibliotheque.bibliotheque["character"];
		charaScript = character.GetComponent<CharacterControllerScript>();
		anim = GetComponent<Animator>();
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
		immobile = false;
		catapulted = false;
		timeElapsed = 0;
		// Random.Range with ints excludes the upper bound, so the walking time before a pause is 6
		// to 9 seconds.
		timeMaxStop = Random.Range(6, 10);
		justCatapulted = false;
		belowCeiling = false;
		enemyBelow = false;
		// For example, a maxSpeed of 3 gives 5 while riding on another enemy.
		maxSpeed2 = maxSpeed + 2;
		// Continuous detection keeps the body from passing through thin colliders at speed.
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        if (maxSpeed > 0)
        {
            anim.SetBool("Depart", true);
        }

    }

    void Update () {


		// During a rotation, all motion is frozen, whatever the other states are.
		if (GameController.rotationNow) {
			GetComponent<Rigidbody2D>().velocity = new Vector2 (0, 0);
		} else if ((grounded || enemyBelow) && !justCatapulted) {
			if (!immobile) {
				if (grounded) {
					// Landing on ground after riding an enemy turns the enemy around once, then
					// clears wasOnTop.
					if(wasOnTop)
					{
						Flip(false);
						wasOnTop = false;
					}
					GetComponent<Rigidbody2D>().velocity = new Vector2 (sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
				}
				if (enemyBelow) {
					wasOnTop = true;
					GetComponent<Rigidbody2D>().velocity = new Vector2 (sens * maxSpeed2, GetComponent<Rigidbody2D>().velocity.y);
				}
				catapulted = false;
			}
		} else {
			// In the air without a catapult, only horizontal speed is removed, so the enemy drops
			// straight down. A catapulted body keeps its momentum.
			if(!catapulted && !justCatapulted)
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
		}

		if (character != null && !charaScript.getIsEnded()) {
			// The bounds offsets are taken from the transform position. With a renderer 2 units
			// high at y 5, below holds when the character's y is under 6.
			if (character.transform.position.y < transform.position.y+GetComponent<Renderer>().bounds.size.y/2) {
				below = true;
			} else {
				below = false;
			}

			if (character.transform.position.y < transform.position.y-GetComponent<Renderer>().bounds.size.y/2 && charaScript.getIsCeiled()) {
				belowCeiling = true;
			} else {
				belowCeiling = false;
			}
		}

		// Both probes share one circle of radius 0.1, set 0.1 above groundCheck. Only the layer
		// masks differ.
		grounded = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
		enemyBelow = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);
		// A short ray, angled down and forward from the front-bottom corner, that finds no ground
		// means a ledge lies ahead. The two rays at the front edge, a quarter-height up and down,
		// detect walls.
		hit = Physics2D.Raycast (new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x/2.5f*sens, transform.position.y - GetComponent<Renderer>().bounds.size.y/2.5f), new Vector2 (GetComponent<Renderer>().bounds.size.x/8*sens, - GetComponent<Renderer>().bounds.size.y/5), 0.2f, whatIsGround);
		hitWall1 = Physics2D.Raycast (new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x*sens, transform.position.y + GetComponent<Renderer>().bounds.size.y/4), new Vector2 (GetComponent<Renderer>().bounds.size.x/2*sens, 0), 0.01f, whatIsWall);
		hitWall2 = Physics2D.Raycast (new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x*sens, transform.position.y - GetComponent<Renderer>().bounds.size.y/4), new Vector2 (GetComponent<Renderer>().bounds.size.x/2*sens, 0), 0.01f, whatIsWall);
		if ((!hit || hitWall1 || hitWall2) && grounded && !immobile && !catapulted && !immobile && !GameController.rotationNow && !enemyBelow) {
			Flip(false);
		}
	}

	void FixedUpdate() {
			// Speeds within ±0.5 on both axes count as stuck, but only for an enemy meant to move
			// that is not deliberately immobile.
			if(GetComponent<Rigidbody2D>().velocity.x < 0.5 && GetComponent<Rigidbody2D>().velocity.x > -0.5 && GetComponent<Rigidbody2D>().velocity.y < 0.5 && GetComponent<Rigidbody2D>().velocity.y > -0.5 && maxSpeed != 0  && !immobile)
				timeElapsed += Time.deltaTime;

		// After more than 2 stuck seconds, the enemy is tilted 45 degrees for 0.02 s and turned
		// around to free it.
		if (timeElapsed > 2) {
			transform.Rotate(new Vector3(0,0,45));
			StartCoroutine(PutBackStraight());
			Flip(false);
			timeElapsed = 0;
		}

		if (!immobile && maxSpeed != 0) {
				timeStop += Time.deltaTime;
		} else if (grounded) {
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
		}
		// StopHoop zeroes timeStop before its first yield, so crossing the threshold starts it
		// once.
		if (timeStop > timeMaxStop) {
				StartCoroutine(StopHoop());
		}
	}

	IEnumerator PutBackStraight() {
		yield return new WaitForSeconds(0.02f);
		transform.Rotate(new Vector3(0,0,-45));
	}

	/// <summary>
	/// Pauses the walker for 2 seconds. Without bulle, it then turns around with 50% odds. With
	/// bulle, localScale.x is set back to match sens: for example, sens -1 with scale 1 becomes -1.
	/// A new walking duration is then drawn.
	/// </summary>
	public IEnumerator StopHoop(bool bulle = false) {

        anim.SetBool("Depart", false);
        immobile = true;
		timeStop = 0;
		yield return new WaitForSeconds(2);
        anim.SetBool("Depart", true);
        if (!bulle)
        {
            if (Random.Range(0, 2) == 1)
            {
                Flip(false);
            }
        }else
        {
            Vector3 theScale = transform.localScale;
            if(sens == -1 & theScale.x == 1 || sens == 1 & theScale.x == -1)
            {
                theScale.x *= -1;
            }
            transform.localScale = theScale;
        }
		timeMaxStop = Random.Range(6, 10);
		immobile = false;
	}

	public bool getImmobile() {
		return immobile;
	}

	/// <summary>
	/// Resetting timeElapsed right away stops the stuck timer from firing while the state change
	/// waits.
	/// </summary>
	public void setImmobile(bool value) {
		StartCoroutine(GoImmobile(value));
		timeElapsed = 0;
	}

	// Coroutae permettant de mettre le hoop immobile un peu après l'autre, cela permet de rester dans le rythme souhaité
	private IEnumerator GoImmobile(bool value) {
		yield return new WaitForSeconds(0.1f);
		immobile = value;
	}

}
