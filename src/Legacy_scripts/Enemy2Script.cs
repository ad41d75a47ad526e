/*
 * Drives a crawling enemy that follows wall surfaces, using an integer state for which face it
 * clings to: 1 and 3 move horizontally with the surface below or above, 2 and 4 move vertically
 * with the surface on the left or right, 0 is free flight after a catapult and 5 is the wrap
 * around an outer edge. Each frame Update sets velocity from the state, casts short wall rays
 * ahead and longer ground rays toward the surface, then turns at walls (inner corners), wraps
 * where ground runs out (outer corners) and lands from state 0. Coroutines pause ray checks after
 * a turn, ramp speed after landing and delay catapult fix-ups. Rotation and RotationCatapulte
 * remap state and directions by a quarter turn and rotate the sprite 90 degrees. The enemy
 * destroys itself after 1.5 s with no ground contact or stuck in state 5.
 */
using UnityEngine;
using System.Collections;

public class Enemy2Script : EnemyScript {

	/// <summary>
	/// Surface the enemy clings to: 0 free, 1 floor below, 2 wall on the left, 3 ceiling above, 4
	/// wall on the right, 5 wrapping an edge; it also indexes tabFace and feeds the animator's
	/// State.
	/// </summary>
	public int state;
	/// <summary>
	/// Vertical travel sign (+1 up, -1 down) used by states 2 and 4; the horizontal sign sens is
	/// inherited.
	/// </summary>
	public int sensV;

	/// <summary>
	/// Short probes just past each side of the collider; a hit means a wall ahead (an inner corner,
	/// or a landing in state 0).
	/// </summary>
	private RaycastHit2D hitLeft;
	private RaycastHit2D hitRight;
	private RaycastHit2D hitUp;
	private RaycastHit2D hitDown;
	/// <summary>
	/// Probes from near each corner toward the surface being followed; losing one while moving
	/// starts the edge wrap of state 5.
	/// </summary>
	private RaycastHit2D hitSolLeft;
	private RaycastHit2D hitSolRight;
	private RaycastHit2D hitSolUp;
	private RaycastHit2D hitSolDown;
	public LayerMask whatIsWall;
	public LayerMask whatIsObstacle;
	public Sprite[] tabFace;
	private SpriteRenderer myFace;
	/// <summary>
	/// Set from outside through SetCatapulted and consumed once by Update, which clears it.
	/// </summary>
	private bool catapulted;

	//---Rotation---
	public static bool rotation;
	private float waitRotation;
	private float timeBug;
	/// <summary>
	/// Seconds without ground contact, counted only while GameController.rotationNow is false.
	/// </summary>
	private float timeVoid;
	private float timeState5 ;

	//---Gestion des états particuliers---
	private bool rayOK;
	private bool hitSomething;
	/// <summary>
	/// Sign (-1 or +1) that aims the ground rays: sensYRay for horizontal states, sensXRay for
	/// vertical ones.
	/// </summary>
	private int sensYRay;
	private int sensXRay;
	private int numVirage;
	private int nbState;
	/// <summary>
	/// State held just before entering 5; Rotation reads it to decide which sign to flip.
	/// </summary>
	private int tempoState;
	/// <summary>
	/// Catapult case recorded for FinRotation, which runs 0.6 s later.
	/// </summary>
	private int tempoState2;
	private int catapultState;
	private int breakableState;
	/// <summary>
	/// State to adopt when the wrap (state 5) or a catapult flight ends.
	/// </summary>
	private int nouvState;
	/// <summary>
	/// Toggles between 0 and 1 on each state-0 catapult resolution; readable through
	/// GetSensCatapult.
	/// </summary>
	private int sensCatapulted;
	/// <summary>
	/// True during the inner-corner pause; it blocks edge wrapping and clears the ground hits each
	/// frame.
	/// </summary>
	private bool coinInt;
	private bool bug;
	/// <summary>
	/// While true, edge wrapping is skipped; EndPush clears it.
	/// </summary>
	private bool pushed;

	/// <summary>
	/// Set once by DestroyFlying; afterwards Update does nothing but count its timers.
	/// </summary>
	private bool dead;

	/// <summary>
	/// Limits the direction flips in OnTriggerStay2D to one per second of overlap.
	/// </summary>
	private bool stuck;
	/// <summary>
	/// Last horizontal and vertical motion signs seen while flying in state 0.
	/// </summary>
	private int sens0X;
	private int sens0Y;

	private float timeStuck;

	private Animator anim;

	// Use this for initialization
	void Start () {

		// Shared objects are looked up by key in Bibliotheque.
		character = Bibliotheque.bibliotheque["character"];
		charaScript = character.GetComponent<CharacterControllerScript>();
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();

		soundScript = Bibliotheque.bibliotheque ["soundScript"].GetComponent<SoundScript>();

		anim = GetComponent<Animator>();

		myFace = GetComponent<SpriteRenderer> ();

		rayOK = true;
		coinInt = false;

		// state must already hold a valid tabFace index here, as set on the component.
		myFace.sprite = tabFace[state];
		anim.SetInteger("State", state);

		// Continuous detection keeps a fast-moving body from passing through thin colliders
		// between physics steps.
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;

		timeVoid = 0f;
		timeState5 = 0f;

		dead = false;

		sens0X = 1;
		sens0Y = 1;

		timeStuck = 0f;

		// Turns off physical collision with every child of the enemy2 object; the trigger handlers
		// separately skip objects named enemy2(Clone).
		foreach(Transform rampant in Bibliotheque.bibliotheque["enemy2"].transform)
		{
			Physics2D.IgnoreCollision(GetComponent<Collider2D>(), rampant.GetComponent<Collider2D>(), true);
		}


		// Sets the starting direction for the axis each state moves along, e.g. state 1 starts
		// with sensV -1 and state 2 with sens -1; the other sign keeps its inherited value.
		switch (state) {

				case 1:
						sensV = -1;
						break;
				case 2:
						sens = -1;
						break;
				case 3:
						sensV = 1;
						break;
				case 4:
						sens = 1;
						break;
		}


	}
	
	// Update is called once per frame
	void Update () {

		if(!GameController.rotationNow)
			timeVoid += Time.deltaTime;

		if(state == 5)
			timeState5 += Time.deltaTime;
		else
			timeState5 = 0f;

		// Either timer past 1.5 s destroys the enemy; both are zeroed first, and DestroyFlying's
		// dead check stops a second run.
		if (timeVoid > 1.5f || timeState5 > 1.5f) {

			timeVoid = 0f;
			timeState5 = 0f;
			StartCoroutine(DestroyFlying());
		}

		if (!dead) {

				// Resolves a pending launch once: catapultState 1 or 3 flips vertical travel and
				// aims ground rays up (1) or down (3), 2 or 4 flips horizontal travel and aims
				// them right or left, and nouvState records the surface expected afterwards. The
				// enemy then enters state 0 with rays paused for 0.1 s.
				if (catapulted) {
						if (catapultState == 1 || catapultState == 3 || (state == 0 && sensCatapulted == 1)) {
								// With breakableState 1 the enemy is sent downward instead of
								// flipping its vertical sign.
								if (breakableState == 1)
										sensV = -1;
								else if (state != 0)
										sensV *= -1;

								sensCatapulted = 0;
								if (catapultState == 1) {
										tempoState2 = 1;
										nouvState = 3;
										sensYRay = 1;
								}
								if (catapultState == 3) {
										tempoState2 = 3;
										nouvState = 1;
										sensYRay = -1;


								}
						}
						if (catapultState == 2 || catapultState == 4 || (state == 0 && sensCatapulted == 0)) {
								if (state != 0)
										sens *= -1;
								sensCatapulted = 1;

								if (catapultState == 2) {
										tempoState2 = 2;
										nouvState = 4;
										sensXRay = 1;
								}
								if (catapultState == 4) {
										tempoState2 = 4;
										nouvState = 2;
										sensXRay = -1;
								}
						}

						rayOK = false;
						state = 0;
						StartCoroutine(timerRay(0.1f));

						catapulted = false;

						myFace.sprite = tabFace[state];
						anim.SetInteger("State", state);
				}


				if (!rotation) {

						// Remembers the sign of pure horizontal or pure vertical motion while
						// flying.
						if (state == 0) {
								if (GetComponent<Rigidbody2D>().velocity.y == 0) {
										if (GetComponent<Rigidbody2D>().velocity.x > 0)
												sens0X = 1;
										if (GetComponent<Rigidbody2D>().velocity.x < 0)
												sens0X = -1;
								} else if (GetComponent<Rigidbody2D>().velocity.x == 0) {
										if (GetComponent<Rigidbody2D>().velocity.y > 0)
												sens0Y = 1;
										if (GetComponent<Rigidbody2D>().velocity.y < 0)
												sens0Y = -1;
								}
						}




						//-----------------------------------
						//---Déplacement selon les états : ---
						//-----------------------------------

						if (state == 1 || state == 3 || state == 0 || state == 5) {
								// In state 5 the branch is picked by nouvState, so a wrap toward 1
								// or 3 moves horizontally; state 0 keeps its physics velocity and
								// only casts rays.
								if (state != 0) {
										if (state == 1 || nouvState == 1) {
												GetComponent<Rigidbody2D>().velocity = new Vector2((sens) * speed, 0);
												sensYRay = -1;
										}
										if (state == 3 || nouvState == 3) {
												GetComponent<Rigidbody2D>().velocity = new Vector2((sens) * speed, 0);
												sensYRay = 1;
										}
								}
								if (rayOK) {

										// Wall rays start at the collider's side edge and reach
										// 0.04 beyond it; Raycast normalizes the direction, so
										// only its sign matters.
										hitRight = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2), transform.position.y), new Vector2(GetComponent<Collider2D>().bounds.size.x / 2 + 0.05f, 0), 0.04f, whatIsWall);
										// Debug lines only draw the rays in the editor.
										Debug.DrawLine(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2), transform.position.y), new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2 + 0.05f), transform.position.y));

										hitLeft = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2) * -1, transform.position.y), new Vector2((GetComponent<Collider2D>().bounds.size.x / 2 + 0.05f) * -1, 0), 0.04f, whatIsWall);
										Debug.DrawLine(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2) * -1, transform.position.y), new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2 + 0.06f) * -1, transform.position.y));


										// Ground rays start 0.02 inside each side and reach half
										// the height plus 0.06 toward sensYRay. Example: height
										// 0.3 gives a 0.21 ray ending 0.06 past the bottom when
										// sensYRay is -1.
										hitSolRight = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2 - 0.02f), transform.position.y), new Vector2(0, (GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f) * sensYRay), GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f, whatIsWall);
										Debug.DrawLine(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2 - 0.02f), transform.position.y), new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2 - 0.02f), transform.position.y + ((GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f) * sensYRay)));
										hitSolLeft = Physics2D.Raycast(new Vector2(transform.position.x - (GetComponent<Collider2D>().bounds.size.x / 2 - 0.02f), transform.position.y), new Vector2(0, (GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f) * sensYRay), GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f, whatIsWall);
										Debug.DrawLine(new Vector2(transform.position.x - (GetComponent<Collider2D>().bounds.size.x / 2 - 0.02f), transform.position.y), new Vector2(transform.position.x - (GetComponent<Collider2D>().bounds.size.x / 2 - 0.02f), transform.position.y + ((GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f) * sensYRay)));
								}
						}

						if (state == 2 || state == 4 || state == 0 || state == 5) {
								if (state != 0) {
										if (state == 2 || nouvState == 2) {
												GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed * sensV);
												sensXRay = -1;


										} else if (state == 4 || nouvState == 4) {
												GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed * sensV);
												sensXRay = 1;
										}
								}
								if (rayOK) {
										hitUp = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + GetComponent<Collider2D>().bounds.size.y / 2), new Vector2(0, GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f), 0.04f, whatIsWall);
										hitDown = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + (GetComponent<Collider2D>().bounds.size.y / 2) * -1), new Vector2(0, (GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f) * -1), 0.04f, whatIsWall);
										// hitSolUp and hitSolDown start 0.02 inside the top and
										// bottom and reach half the width plus 0.06 toward
										// sensXRay.
										hitSolUp = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + (GetComponent<Collider2D>().bounds.size.y / 2 - 0.02f)), new Vector2((GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f) * sensXRay, 0), GetComponent<Collider2D>().bounds.size.x / 2 + 0.06f, whatIsWall);
										hitSolDown = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - GetComponent<Collider2D>().bounds.size.y / 2 + 0.02f), new Vector2((GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f) * sensXRay, 0), GetComponent<Collider2D>().bounds.size.x / 2 + 0.06f, whatIsWall);
								}

						}

						anim.SetInteger("State", state);
						//-----------------------------------------------------------------------------


						hitSomething = hitUp || hitDown || hitLeft || hitRight;

						// Any ground contact resets the off-surface timer.
						if (hitSolUp || hitSolRight || hitSolLeft || hitSolDown)
								timeVoid = 0f;

						//---------------------------------------------------------

				}



				//------------------------------
				//---Changement d'état :---------
				//------------------------------

				if (!rotation) {
						// Inner corner while moving horizontally: pause rays, flip vertical travel
						// and switch to the wall's state.
						if ((hitLeft || hitRight) && (state == 1 || state == 3)) {
										rayOK = false;
										coinInt = true;

										// Example: in state 1 with sensV -1, a wall on the right
										// gives state 4 with sensV +1, so the enemy climbs it.
										sensV *= -1;





										if (hitLeft) {
												state = 2;
												nouvState = 2;
										}


										if (hitRight) {
												state = 4;
												nouvState = 4;
										}
										// Shifts the body 0.02 along sens, toward the wall just
										// hit.
										transform.position = new Vector3(transform.position.x + 0.02f * sens, transform.position.y, transform.position.z);

										myFace.sprite = tabFace[state];
										anim.SetInteger("State", state);
										StartCoroutine(timerRay(0.1f));

										// Overwrites the stored wall hits with a cast from (999,
										// 999) heading further away, so the hits that caused this
										// turn are not acted on again.
										hitUp = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitDown = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitLeft = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitRight = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
						}
						else if (hitUp || hitDown) {
								if (state == 2 || state == 4) {
										rayOK = false;
										coinInt = true;

										sens *= -1;


										if (hitUp) {
												state = 3;
												nouvState = 3;
										}


										if (hitDown) {
												state = 1;
												nouvState = 1;
										}



										myFace.sprite = tabFace[state];
										anim.SetInteger("State", state);
										StartCoroutine(timerRay(0.1f));

										hitUp = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitDown = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitLeft = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitRight = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));

								}
						}





						// Landing after flight: each later check overrides an earlier one, so
						// right beats left, left beats down and down beats up.
						if (state == 0) {
								if (hitUp) {
										state = 3;

								}

								if (hitDown) {
										state = 1;

								}

								if (hitLeft) {
										state = 2;

								}

								if (hitRight) {
										state = 4;

								}


								if (hitSomething) {
										myFace.sprite = tabFace[state];
										anim.SetInteger("State", state);


										hitUp = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitDown = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitLeft = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										hitRight = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
										// Rays resume at once and speed restarts from zero through
										// Accelerate.
										StartCoroutine(timerRay(0.0f));
										StartCoroutine(Accelerate());
								}
						}
				}
				//-------------------------------------------------
				//--- Les états spéciaux : ------------------------
				//-------------------------------------------------

				if (!rotation) {
					// Outer-corner handling runs only outside an inner-corner pause, with rays
					// active and no launch pending.
					if (!coinInt) {
						if (rayOK) {

							if (!catapulted) {
								if (state == 1 || state == 3) {
									// Moving left with no ground under the trailing right corner:
									// state 5 keeps the old state in tempoState, moves vertically
									// with sensV and aims for state 4, whose surface is on the
									// right.
									if (!hitSolRight && (sens == -1 & pushed == false)) {
										tempoState = state;
										state = 5;
										GetComponent<Rigidbody2D>().velocity = new Vector2(0, (sensV) * (speed));
										nouvState = 4;
									}

								}
								if (state == 1 || state == 3) {
									// Mirror case moving right: the wrap aims for state 2.
									if (!hitSolLeft && (sens == 1 & pushed == false)) {
										tempoState = state;
										state = 5;
										GetComponent<Rigidbody2D>().velocity = new Vector2(0, (sensV) * (speed));
										nouvState = 2;

									}

								}
								if (state == 2 || state == 4) {
									// Vertical states: moving down with no ground at the top
									// corner aims for state 3, and moving up with none at the
									// bottom aims for state 1.
									if (!hitSolUp && (sensV == -1 && pushed == false)) {
										tempoState = state;
										state = 5;
										GetComponent<Rigidbody2D>().velocity = new Vector2((sens) * (speed), 0);
										nouvState = 3;
									}
								}
								if (state == 2 || state == 4) {
									if (!hitSolDown && (sensV == 1 && pushed == false)) {
										tempoState = state;
										state = 5;
										GetComponent<Rigidbody2D>().velocity = new Vector2((sens) * (speed), 0);
										nouvState = 1;
									}

								}

								// Ground rays are recast after a possible switch to state 5 so the
								// wrap can finish as soon as the new surface is reached.
								hitSolRight = Physics2D.Raycast(new Vector2(transform.position.x + (GetComponent<Collider2D>().bounds.size.x / 2) - 0.02f, transform.position.y), new Vector2(0, (GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f) * sensYRay), GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f, whatIsWall);
								hitSolLeft = Physics2D.Raycast(new Vector2(transform.position.x - (GetComponent<Collider2D>().bounds.size.x / 2) + 0.02f, transform.position.y), new Vector2(0, (GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f) * sensYRay), GetComponent<Collider2D>().bounds.size.y / 2 + 0.06f, whatIsWall);
								hitSolUp = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y + (GetComponent<Collider2D>().bounds.size.y / 2) - 0.02f), new Vector2((GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f) * sensXRay, 0), GetComponent<Collider2D>().bounds.size.x / 2 + 0.06f, whatIsWall);
								hitSolDown = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y - (GetComponent<Collider2D>().bounds.size.y / 2) + 0.02f), new Vector2((GetComponent<Collider2D>().bounds.size.y / 2 + 0.05f) * sensXRay, 0), GetComponent<Collider2D>().bounds.size.x / 2 + 0.06f, whatIsWall);

								if (state == 5) {
										// The new surface is found: adopt nouvState and flip the
										// vertical sign; the next test does the same for the
										// horizontal sign.
										if ((hitSolRight && sens == -1) || (hitSolLeft && sens == 1 && (nouvState == 1 || nouvState == 3))) {
												state = nouvState;
												myFace.sprite = tabFace[state];
												anim.SetInteger("State", state);
												sensV *= -1;
										}
										if ((hitSolUp && sensV == -1) || (hitSolDown && sensV == 1 && (nouvState == 2 || nouvState == 4))) {
												state = nouvState;
												myFace.sprite = tabFace[state];
												anim.SetInteger("State", state);
												sens *= -1;
										}
									hitUp = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
									hitDown = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
									hitLeft = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
									hitRight = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));


								}
							}
						}
					}




				}
				// During an inner-corner pause the ground hits are cleared every frame.
				if (coinInt) {
					hitSolRight = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
					hitSolLeft = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
					hitSolUp = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
					hitSolDown = Physics2D.Raycast(new Vector2(999, 999), new Vector2(999, 999));
				}
				//-------------------------------------------------------
		}
	}

	/// <summary>
	/// Ramps speed from 0 in steps of 0.4 every 0.1 s; the last step can overshoot, e.g. maxSpeed 1
	/// ends at 1.2.
	/// </summary>
	IEnumerator Accelerate()
	{
		speed = 0;
		while(speed < maxSpeed)
		{
			speed += 0.4f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Ends a pause started after a turn or launch by re-enabling rays and clearing the
	/// inner-corner flag.
	/// </summary>
	IEnumerator timerRay(float valueWait)
	{
		yield return new WaitForSeconds (valueWait);
		rayOK = true;
		coinInt = false;
	}






	/// <summary>
	/// Touching the player kills the character and calls the inherited Dead.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player") 
		{
			gameControllerScript.setCharaIsDead (true);
			Dead ();
		}

		if (other.tag == "Foes" || other.tag == "Obstacles")
		{
			// Other enemies and obstacles, except enemy2 clones, reverse travel along the current
			// surface.
			if (other.name != "enemy2(Clone)") 
			{
				if (state == 1 || state == 3)
				{
					sens *= -1;
				}
				if (state == 2 || state == 4)
				{

					sensV *= -1;
				}
			}
		}
		timeVoid = 0;
	}




	/// <summary>
	/// Applies 100 times the given vector as a force after 0.05 s.
	/// </summary>
	IEnumerator GiveSpeed(Vector2 velocity)
	{
		yield return new WaitForSeconds (0.05f);
		GetComponent<Rigidbody2D>().AddForce (velocity*100);
	}

	/// <summary>
	/// Clears pushed 0.15 s after being started.
	/// </summary>
	IEnumerator EndPush()
	{
		yield return new WaitForSeconds (0.15f);
		pushed = false;
	}
	/// <summary>
	/// The dead check makes repeat calls do nothing; colliders are removed before the death
	/// animation so no further triggers fire, then the object is destroyed 0.3 s later.
	/// </summary>
	public IEnumerator DestroyFlying()
	{
		if (!dead) {
			dead = true;

			foreach(Collider2D collid in gameObject.GetComponents(typeof(Collider2D)))
			{
				Destroy(collid);
			}

			anim.SetBool ("Mort", true);
			yield return new WaitForSeconds (0.3f);
			Destroy (gameObject);

		}
	}

	/// <summary>
	/// A wall overlap while sitting still in state 5 for over 0.2 s starts one BugStuck; bug blocks
	/// another until the state or motion changes or the wall is left.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Walls") {
			if (state == 5 && GetComponent<Rigidbody2D>().velocity == new Vector2(0,0)) {

				timeBug += Time.deltaTime;
				if (timeBug > 0.2f && bug == false) {
					StartCoroutine(BugStuck());	
					timeBug = 0;
					bug = true;

				}
			} else
				bug = false;

		}

		if (other.tag == "Foes" || other.tag == "Obstacles") {
			if (other.name != "enemy2(Clone)") {
				// The first overlap frame flips direction and sets stuck; once timeStuck passes 1
				// s, stuck clears and the next frame flips again, so a lasting overlap flips about
				// once per second.
				timeStuck += Time.deltaTime;

				if (stuck == false) {
					if (state == 1 || state == 3)
						sens *= -1;
					if (state == 2 || state == 4) {
						sensV *= -1;
					}
				}

				if(timeStuck > 1.0f)
				{
					stuck = false;
					timeStuck = 0;
				}
				else
				{
					stuck = true;
				}
			}
		}

		timeVoid = 0;
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Walls") {
			timeBug = 0;
			bug = false;
		}
		// Only objects named enemy1(Clone) reset the stuck timer on exit.
		if (other.name == "enemy1(Clone)") {
			timeStuck = 0;
			stuck = false;
		}
	}

	/// <summary>
	/// After 0.5 s, probes 0.166 out on each side for walls and snaps to the matching state and
	/// signs; checks run right, left, up, down, so a later hit overrides an earlier one. With no
	/// hit, the state is left unchanged.
	/// </summary>
	IEnumerator BugStuck()
	{
		yield return new WaitForSeconds (0.5f);

		if (Physics2D.OverlapCircle (new Vector2 (transform.position.x + 0.166f, transform.position.y), 0.05f, whatIsWall)) {
			state = 4;
			sens = 1;
			sensV = -1;
			sensXRay = 1;
			sensYRay = -1;
		} 
		if (Physics2D.OverlapCircle (new Vector2 (transform.position.x - 0.166f, transform.position.y), 0.05f, whatIsWall)) {
			state = 2;
			sens = -1;
			sensV = -1;
			sensXRay = -1;
			sensYRay = -1;
		} 
		if (Physics2D.OverlapCircle (new Vector2 (transform.position.x, transform.position.y + 0.166f), 0.05f, whatIsWall)) {
			state = 3;
			sens = 1;
			sensV = 1;
			sensXRay = 1;
			sensYRay = 1;
		} 
		if (Physics2D.OverlapCircle (new Vector2 (transform.position.x, transform.position.y - 0.166f), 0.05f, whatIsWall)) {
			state = 1;
			sens = 1;
			sensV = -1;
			sensXRay = 1;
			sensYRay = -1;
		} 

				
		myFace.sprite = tabFace[state];
		anim.SetInteger("State", state);
	}

	/// <summary>
	/// Quarter-turn remap; vitesse is not read. Each clinging state advances 1 to 2 to 3 to 4 to 1,
	/// and one sign flips so travel continues on the rotated surface. Example: state 1 with sens 1
	/// gets sens -1 and becomes state 2.
	/// </summary>
	public void Rotation(Vector2 vitesse)
	{

		//-------------------------------------
		//---Rotation de l'ennemi :------------
		//-------------------------------------

		if (state == 1) {
			if (sens == 1) {
				sens *= -1;
					
			}
			else if (sens == -1) {
				sensV *= -1;
			}
	
		}
		else if (state == 3) {
			if (sens == 1) {
					sensV *= -1;
			}
			else if (sens == -1) {
					sens = 1;
			}

		}
		else if (state == 2) {
			if (sensV == 1) {
					sens *= -1;
			}
			else if (sensV == -1) {
					sensV *= -1;
			}
		}
		else if (state == 4) {
			if (sensV == 1) {
					sensV *= -1;
			}
			else if (sensV == -1) {
					sens *= -1;
			}
		}

		//--------------------------------

		if (state == 5) {
			if (nouvState == 4) {
				if (tempoState == 3)
					sens *= -1;
				if (tempoState == 1)
					sensV *= -1;
			} else if (nouvState == 1) {
				if (tempoState == 4)
					sensV *= -1;
				if (tempoState == 2)
					sens *= -1;
			} else if (nouvState == 2) {
				if (tempoState == 1)
					sens *= -1;
				if (tempoState == 3)
					sensV *= -1;
			} else if (nouvState == 3) {
				if (tempoState == 2)
					sensV *= -1;
				if (tempoState == 4)
					sens *= -1;
			}

			nouvState++;
			if (nouvState == 5)
				nouvState = 1;
		} else
			nouvState = state;


		// States 0 and 5 are not changed by the cycle.
		if (state < 4 && state > 0)
			state++;
		else if(state == 4)
			state = 1;

		// State 5 shows the face and animation of the state it is heading for.
		if (state != 5) {
			myFace.sprite = tabFace [state];
			anim.SetInteger("State", state);
		}  else {
			myFace.sprite = tabFace [nouvState];
			anim.SetInteger("State", nouvState);
		}

		transform.Rotate(Vector3.forward * 90);

		// Stale ground hits would be in the pre-rotation orientation, so they are cleared.
		hitSolRight = Physics2D.Raycast(new Vector2(999,999), new Vector2(999, 999));
		hitSolLeft = Physics2D.Raycast(new Vector2(999,999), new Vector2(999, 999));
		hitSolUp = Physics2D.Raycast(new Vector2(999,999), new Vector2(999, 999));
		hitSolDown = Physics2D.Raycast(new Vector2(999,999), new Vector2(999, 999));

	}

	/// <summary>
	/// Defers the catapult quarter turn by 0.6 s through FinRotation.
	/// </summary>
	public void RotationCatapulte(Vector2 vitesse, int value)
	{

		StartCoroutine(FinRotation(vitesse, value));
	}

	/// <summary>
	/// value 0 sets velocity to (vitesse.y, vitesse.x) and value 1 to (vitesse.y, -vitesse.x); e.g.
	/// vitesse (2, 0) gives (0, 2) or (0, -2). Signs are fixed first from tempoState2.
	/// </summary>
	IEnumerator FinRotation(Vector2 vitesse, int value)
	{
		yield return new WaitForSeconds (0.6f);
		
		if (value == 0) {
			if (tempoState2 == 1) {
				sensXRay = 1;
			}
			if (tempoState2 == 3) {
				sensXRay = -1;
			}

			if (sens == 1 && tempoState2 == 1)
				sensV *= -1;
			if (sens == 1 && tempoState2 == 3) {
				sens *= -1;
				sensV *= -1;
			}
			if (sens == -1 && tempoState2 == 1)
				sens *= -1;
			if (sens == -1 && tempoState2 == 3)
				sensV *= -1;

			GetComponent<Rigidbody2D>().velocity = new Vector2 (vitesse.y, vitesse.x);
		}
		else if (value == 1) {
			sens *= -1;
			if (tempoState2 == 4) {
				sensYRay *= -1;
				if (sensV == -1) {
					sensV *= -1;
					sens *= -1;
				}
			}
			if (tempoState2 == 2 && sensV == 1) {
				sens *= -1;
				sensV *= -1;
			} else {
				if (sensV == -1)
					sensYRay *= -1;
			}
			GetComponent<Rigidbody2D>().velocity = new Vector2 (vitesse.y, -vitesse.x);
		}


		// Only a flying enemy advances nouvState, with 5 wrapping back to 1, before the sprite
		// turns 90 degrees.
		if (state == 0)
			nouvState++;
		if (nouvState == 5)
			nouvState = 1;
		transform.Rotate(Vector3.forward * 90);
	}

	/// <summary>
	/// Chooses which branch Update applies the next time catapulted is set.
	/// </summary>
	public void setCatapultState(int value)
	{
		catapultState = value;
	}

	public int GetSensCatapult()
	{
		return sensCatapulted;
	}


	public void setSensXRay(int value)
	{
		sensXRay = value;
	}

	public void setSensYRay(int value)
	{
		sensYRay = value;
	}

	/// <summary>
	/// A value of 1 makes the next catapult resolution send the enemy downward.
	/// </summary>
	public void SetBreakableState(int value)
	{
		breakableState = value;
	}

	public int GetBreakableState()
	{
		return breakableState;
	}



	public void SetCatapulted(bool value){

		catapulted = value;

	}

	public bool GetCatapulted(){

		return catapulted;

	}
}
