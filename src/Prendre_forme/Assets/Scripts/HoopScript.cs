/*
 * Drives a walking hoop enemy that patrols in direction sens, turning back at walls, and at ledges
 * unless canFall is set, and walking faster while standing on another enemy. Update sets velocity
 * from the grounded, immobile, catapulted and fallen flags, then refreshes ground, enemy and wall
 * probes for the next frame. FixedUpdate runs the timers: a tilt and flip when stuck, periodic
 * pauses through StopHoop, and a five-second freeze after rapid repeated flips. Coroutines and
 * public setters toggle immobile and fallen, and speed is restored from maxSpeed2 after pauses or
 * getting up.
 */
using UnityEngine;
using System.Collections;

public class HoopScript : EnemyScript
{

	private RaycastHit2D hit;
	private RaycastHit2D hitWall1;
	private RaycastHit2D hitWall2;

	private bool grounded;
	private bool enemyBelow;

	private bool fallen;
	private bool stop;

	/// <summary>
	/// Refreshed each frame: below when the character's y is under the hoop's y plus half the
	/// sprite height, belowCeiling when it is under the hoop's y minus that half height while
	/// charaScript reports being ceiled.
	/// </summary>
	public bool below = false;
	public bool belowCeiling = false;

	/// <summary>
	/// timeElapsed adds up slow-motion time for unsticking; timeStop adds up walking time toward a
	/// pause at timeMaxStop seconds.
	/// </summary>
	private float timeElapsed = 0;
	private float timeStop = 0;
	public int timeMaxStop = 5;

	public LayerMask whatIsWall;
	public LayerMask whatIsGround;
	public LayerMask whatIsEnemy;

	public Transform groundCheck;

	public bool stopRandom = false;
	private bool moveCS;

	public bool stopMarche = true;

	private GameObject bouche;

	private GameObject body1;
	private GameObject body2;

	private GameObject hat;

	private Vector2 vect;

	public bool catapulted;
	public bool justCatapulted = false;

	private bool immobile = false;
	private bool wasOnTop =  false;
	/// <summary>
	/// Speed used on top of another enemy, two above maxSpeed; Restart and WaitGetUp subtract 2
	/// from it to restore the set speed after maxSpeed was zeroed.
	/// </summary>
	private float maxSpeed2;

	public Animator anim;

	public bool canFall = false;

	/// <summary>
	/// Each flip at a ledge or wall adds one; more than five before a CheckBugFlip reset freezes
	/// the hoop.
	/// </summary>
	private int cptFlip = 0;

	void Start()
	{
		// sens 0 picks a random direction; either way a direction of -1 goes with Flip(true).
		if (sens == 0) {
			
			if (Random.Range (0, 2) == 1) {
				
				sens = -1;
				Flip (true);
			} else {
				
				sens = 1;
			}
		} else if (sens == -1) {
			
			Flip (true);
		}

		if (stopRandom) {

			// Integer Random.Range excludes the upper bound, so the pause interval is 6 to 9
			// seconds.
			timeMaxStop = Random.Range (6, 10);
		}

		character = Bibliotheque.bibliotheque ["character"];
		charaScript = character.GetComponent<CharacterControllerScript> ();
		// The Animator, and every sprite size measured in Update, come from the last child
		// Transform, so the child order matters.
		anim = GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Animator> ();

		gameController = Bibliotheque.bibliotheque ["gameController"];
		gameControllerScript = gameController.GetComponent<GameController> ();

		soundScript = Bibliotheque.bibliotheque ["soundScript"].GetComponent<SoundScript> ();

		immobile = false;

		catapulted = false;
		timeElapsed = 0;
		justCatapulted = false;
		belowCeiling = false;
		enemyBelow = false;
		fallen = false;

		maxSpeed2 = maxSpeed +2;

		this.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
		if(maxSpeed > 0){
			anim.SetBool("Depart", true);
		}
		// Index 0 of GetComponentsInChildren is the hoop itself, so 1 to 3 are its first three
		// descendants; body2 is the alternate body shown by ChangeBody(true).
		bouche = GetComponentsInChildren<Transform> () [1].gameObject;
		body1 = GetComponentsInChildren<Transform> () [2].gameObject;
		body2 = GetComponentsInChildren<Transform> () [3].gameObject;
		body2.SetActive (false);
	}
	void Update()
	{
		// During a world rotation both axes are zeroed, so the hoop does not fall either.
		if (GameController.rotationNow) {
			this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
		} else {

			if (grounded || enemyBelow) {

				if (!justCatapulted && !fallen) {

					if (!immobile) {
						
						if (grounded) {
							
							// Stepping down from an enemy onto ground flips once, reversing
							// direction.
							if (wasOnTop) {
								
								Flip (false);
								wasOnTop = false;
							}
							
							this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (sens * maxSpeed, this.GetComponent<Rigidbody2D> ().velocity.y);
						}

						if (enemyBelow) {
							
							wasOnTop = true;
							// If ground and enemy overlaps both hit, this faster assignment wins.
							this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (sens * maxSpeed2, this.GetComponent<Rigidbody2D> ().velocity.y);
						}
						
						// Walking on a surface ends a catapult, so later airborne frames zero x
						// velocity unless catapulted is set again.
						catapulted = false;
						
					} else {
						
						this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, this.GetComponent<Rigidbody2D> ().velocity.y);
					}
					
				} else if (!catapulted && !justCatapulted) {
					// Only x is cleared here, leaving y so gravity still acts.
					this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, this.GetComponent<Rigidbody2D> ().velocity.y);
				}
				

			} else if (!catapulted && !justCatapulted) {
				this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, this.GetComponent<Rigidbody2D> ().velocity.y);
			}
		}

		if (character != null && !charaScript.getIsEnded()) {
			// on vérifie si le perso est sur la même hauteur que le cerceau
			if (character.transform.position.y < transform.position.y + GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/2) {
				
				below = true;
				
			} else {
				
				below = false;
			}

			if (character.transform.position.y < transform.position.y - GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Renderer>().bounds.size.y/2 && charaScript.getIsCeiled()) {
				
				belowCeiling = true;
				
			} else {
				
				belowCeiling = false;
			}
		}

		// Probes run after the movement step, so movement in each Update uses the previous frame's
		// results.
		grounded = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
		enemyBelow = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);

		// on test 2 points sous le perso:
		// un à l'intérieur de lui pour vérifier si il tombe dans le vide, et un à l'extérieure pour vérifier si il va se prendre le precipice (on ajoute une tolérance)
		hit = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x / 2.5f * sens, transform.position.y - GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y / 2.5f), new Vector2 (GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x / 8f * sens, -GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y / 5), 0.2f, whatIsGround);

		// on test 2 points devant axé sur une ligne horizontale : un haut pour vérifier si le mur est grand, un bas pour à la fois vérifier si le mur est assez haut, ou si il y a un trou en bas auquel cas le cerceau ira dessus
		hitWall1 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x * sens, transform.position.y + GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y / 4f), new Vector2 (GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x / 2f * sens, 0), 0.01f, whatIsWall);
		// Both wall rays start one sprite width ahead, a quarter height above and below centre,
		// and reach only 0.01 further; the ledge ray above starts under the front edge and points
		// forward and down for 0.2.
		hitWall2 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x * sens, transform.position.y - GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.y / 4f), new Vector2 (GetComponentsInChildren<Transform> () [GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Renderer> ().bounds.size.x / 2f * sens, 0), 0.01f, whatIsWall);

		// on réagit en fonction de si on est le hit du bas ou/et si on touche un mur
		if (!hit && !canFall || (hitWall1 || hitWall2)) {

			// Reached when there is no ground ahead and canFall is false, or when either wall ray
			// hits, since && binds tighter than ||; turning only happens while walking on plain
			// ground.
			if (grounded && !immobile && !catapulted && !fallen && !immobile && !GameController.rotationNow && !enemyBelow) {
				
				Flip (false);
				cptFlip++;
				StartCoroutine (CheckBugFlip ());
			}
		}
	}


	void FixedUpdate ()
	{
		// Speed under 0.5 on both axes counts as stuck; timeElapsed is not cleared when the hoop
		// moves again, so slow moments add up until one of the resets.
		if (GetComponent<Rigidbody2D> ().velocity.x < 0.5f && GetComponent<Rigidbody2D> ().velocity.x > -0.5f && GetComponent<Rigidbody2D> ().velocity.y < 0.5f && GetComponent<Rigidbody2D> ().velocity.y > -0.5f && maxSpeed != 0 && !immobile) {

			timeElapsed += Time.deltaTime;
		}

		if (timeElapsed > 2) {
			
			// After 2 s the hoop tilts 45°, PutBackStraight undoes it 0.02 s later, and a flip
			// sends it the other way.
			transform.Rotate (new Vector3 (0, 0, 45f));
			StartCoroutine (PutBackStraight ());

			Flip (false);
			timeElapsed = 0;
		}

		if (stopMarche) {
			
			// timeStop grows only while walking; once immobile or at zero speed, a grounded,
			// upright hoop is held fully still.
			if (!immobile && maxSpeed != 0) {

				timeStop += Time.deltaTime;

			} else if (grounded && !fallen) {

				this.GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
			}
			// StopHoop clears timeStop and sets immobile at once, so one pause starts per
			// interval.
			if (timeStop > timeMaxStop) {
				
				StartCoroutine (StopHoop ());
			}
		}

		if (cptFlip > 5) {
			
			// Freezes for five seconds; Restart then restores speed from maxSpeed2.
			maxSpeed = 0;
			immobile = true;
			anim.SetBool ("Depart", false);
			cptFlip = 0;
			StartCoroutine (Restart ());
		}
	}


	IEnumerator Restart ()
	{

		yield return new WaitForSeconds (5);
		maxSpeed = maxSpeed2 - 2; // la vitesse réglée (maxSpeed2 vaut maxSpeed + 2 depuis Start)
		immobile = false;
		anim.SetBool ("Depart", true);
	}
	
	IEnumerator CheckBugFlip ()
	{

		yield return new WaitForSeconds (0.5f);

		// Each pending CheckBugFlip clears the counter, so the freeze needs six flips within 0.5 s
		// of the earliest of them.
		cptFlip = 0;
	}
	
	IEnumerator PutBackStraight()
	{
		
		yield return new WaitForSeconds(0.02f);
		transform.Rotate (new Vector3 (0, 0, -45f));
		
	}


	public void ChangeBody(bool value)
	{
		// GetUp calls this with false too, and WaitGetUp restores maxSpeed 0.5 s later.
		maxSpeed = 0;

		bouche.SetActive (!value);
		body1.SetActive (!value);
		body2.SetActive (value);
	}



	/// <summary>
	/// After a 2 s stop, bulle false flips with a 50% chance; bulle true only negates localScale.x
	/// when it disagrees with sens (scale 1 with sens -1, or -1 with sens 1), without calling Flip.
	/// </summary>
	public IEnumerator StopHoop(bool bulle = false)
	{
		anim.SetBool ("Depart", false);
		immobile = true;
		timeStop = 0;
		yield return new WaitForSeconds (2);

		anim.SetBool ("Depart", true);

		if (!bulle) {
			
			if (Random.Range (0, 2) == 1) {

				Flip (false);
			}
		} else {
			
			Vector3 theScale = transform.localScale;

			if ((sens == -1 & theScale.x == 1) || (sens == 1 & theScale.x == -1)) {
				
				theScale.x *= -1;
			}

			transform.localScale = theScale;
		}

		if (stopRandom) {
			
			timeMaxStop = Random.Range (6, 10);
		}
			
		immobile = false;
	}


	void OnTriggerEnter2D (Collider2D other)
	{
		// Only a fallen hoop reacts, getting up on entering a Walls or Traversable trigger.
		if (fallen) {
			
			if (other.tag == "Walls" || other.tag == "Traversable") {

				GetUp ();
			}
		}
	}


	void GetUp()
	{
		ChangeBody (false);
		fallen = false;
		anim.SetBool ("Depart", true);
		anim.SetBool ("Chute", false);
		// immobile is left as is here; WaitGetUp clears it 0.55 s later.
		StartCoroutine (WaitGetUp ());
	}


	IEnumerator WaitGetUp()
	{
		yield return new WaitForSeconds (0.5f);
		maxSpeed = maxSpeed2 - 2; // la vitesse réglée (maxSpeed2 vaut maxSpeed + 2 depuis Start)
		yield return new WaitForSeconds (0.05f);
		
		immobile = false;
	}


	public bool getImmobile() {
		
		return immobile;
	}

	public void setImmobile(bool value) {
		
		immobile = value;
		// Clearing timeElapsed keeps the stuck nudge from firing right after the hoop resumes.
		timeElapsed = 0;
	}

	public void SetMoveCS(bool value)
	{
		moveCS = value;
	}

	/// <summary>
	/// Sets immobile after waitValue seconds, 0.1 by default, when run as a coroutine.
	/// </summary>
	public IEnumerator GoImmobile(bool value, float waitValue = 0.1f)
	{
		yield return new WaitForSeconds (waitValue);

		immobile = value;
	}


	public void SetFallen(bool value)
	{
		fallen = value;
	}


	public bool GetFallen() {
		
		return fallen;
	}
}
