/*
 * Drives an auto-running 2D platformer character through its Rigidbody2D. FixedUpdate probes for
 * ground, ceiling and wall with overlap circles and raycasts, sets horizontal velocity, reverses
 * direction on wall contact, and starts the ceiling-attach and landing coroutines. Update reads
 * InputManager for direction change and jump, and once isEnded is set it freezes the body and runs
 * CharaDisappear. The boolean fields written each physics step are the shared state read by
 * Update, the coroutines and the Animator parameters. While GameController.rotationNow is set, the
 * probe and input logic is skipped, but the velocity driving at the top of FixedUpdate still runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

public class CharacterSecondScript : MonoBehaviour {
	public float maxSpeed;
	public float speedSol;
	public float speedPlafond;
	bool isGone = false;
	/// <summary>
	/// Static, so it is shared by every instance; Start resets it, and FixedUpdate sets it once
	/// speedDirection becomes nonzero.
	/// </summary>
	public static bool depart = false;
	public int speedDirection;
	public float jumpForce = 550f; 	
	/// <summary>
	/// FixedUpdate writes this back into jumpForce on every grounded step, undoing the 125 or 50
	/// that Update and ForceJump store after a jump.
	/// </summary>
	float sceneJumpForce; // la force de saut de la scene, rendue au sol
	/// <summary>
	/// Added to jumpForce only when Jump is called while falling faster than 0.1, e.g. 550 + 60 =
	/// 610.
	/// </summary>
	float bonusJump = 60;
	public float wallJumpForce;
	bool controlOK;
	
	Animator anim; 
	
	bool grounded = false;
	public Transform groundCheck;
	public float groundRadius; 
	public LayerMask whatIsGround;
	public LayerMask whatIsSolDur;
	
	bool walled = false;
	bool wallJump = false;
	public LayerMask whatIsWall;
	public float xRay;
	public float yRay;
	public float lengthRay;
	RaycastHit2D hit;
	RaycastHit2D hit2;
	
	bool hitCeiled = false;
	bool hitCeiled2 = false;
	bool ceiled = false;
	public LayerMask whatIsCeiling;
	public float durationInAir;
	public float waitInAir;
	bool isAttach = false;
	bool ceilJump = false;
	public float yRayCeil;
	public float lengthRayCeil;
	
	SoundScript soundScript;
	
	bool facingRight = true;			// For determining which way the player is currently facing.
	
	GameObject gameController;
	GameController gameControllerScript;
	bool groundedAhead = false;
	bool etatSaut;
	/// <summary>
	/// While true, FixedUpdate keeps x velocity at speedDirection * maxSpeed whether grounded or
	/// not; landing away from a wall, or reaching a ceiling, clears it.
	/// </summary>
	public static bool catapulted = false;
	public static bool justCatapulted = false;
	public GameObject traversable;
	bool isEnded = false;
	public float waitEnd;
	
	bool jump = false;
	bool justJumped = false;
	bool backdash = false;
	bool isTraversing = false;
	bool decalCollide = false;
	bool flat = false;
	bool justDead = false;
	public float waitRotateBackdash;
	public bool flipOK;
	public GameObject[] prefabBackdash;
	public GameObject[] prefabBackdashInv;
	
	/// <summary>
	/// Resets the static flags, because they otherwise keep their values from a previous instance;
	/// justJumped and justDead start true.
	/// </summary>
	void Start (){
		soundScript = GetComponent<SoundScript> ();
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController> ();
		isAttach = false;
		anim = GetComponent<Animator> ();
		
		controlOK = true;
		sceneJumpForce = jumpForce;
		
		depart = false;
		isEnded = false;
		
		jump = false;
		ceilJump = false;
		hitCeiled = false;
		hitCeiled2 = false;
		backdash = false;
		isTraversing = false;
		
		
		anim.SetBool ("Depart", depart);
		
		flat = false;
		catapulted = false;
		justCatapulted = false;
		
		flipOK = true;
		
		justJumped = true;
		justDead = true;
		
		// Continuous detection lets fast movement still register contact with thin colliders.
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
	}

	void FixedUpdate (){ 

		// maxSpeed is overwritten every physics step, with speedPlafond while attached to a
		// ceiling and speedSol otherwise.
		if(isAttach)
			maxSpeed = speedPlafond;
		else
			maxSpeed = speedSol;
		
		
		// On ground, or wall-jumping without backdash, x = speedDirection * maxSpeed and y is
		// kept, e.g. -1 * 4 = -4; on a ceiling y is forced to 2 to press upward.
		if(isGone && (grounded || (wallJump && !backdash))) //fait courir le perso
			GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
		else if(isGone && ceiled && !backdash && !justCatapulted)
			GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection*maxSpeed, 2f);
		
		if(catapulted) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
		}
				
		if(!isEnded && !GameController.rotationNow){
			if(isTraversing) {
				// While traversing, only whatIsSolDur counts, probed by two circles offset +0.025
				// and -0.085 along speedDirection.
				if(Physics2D.OverlapCircle (new Vector2 ((groundCheck.position.x + 0.025f*speedDirection), groundCheck.position.y), groundRadius, whatIsSolDur)
					|| Physics2D.OverlapCircle (new Vector2 ((groundCheck.position.x - 0.085f*speedDirection), groundCheck.position.y), groundRadius, whatIsSolDur) )
					grounded = true; 
				else
					grounded = false; 
			}
			
			
			else {
				// Otherwise three circles at +0.025, -0.135 and -0.085 test whatIsGround, and
				// backdash or the Animator WallJump flag forces grounded false.
				if((Physics2D.OverlapCircle (new Vector2 ((groundCheck.position.x + 0.025f*speedDirection), groundCheck.position.y), groundRadius, whatIsGround)
					|| Physics2D.OverlapCircle (new Vector2 ((groundCheck.position.x - 0.135f*speedDirection), groundCheck.position.y), groundRadius, whatIsGround)
					|| Physics2D.OverlapCircle (new Vector2 ((groundCheck.position.x - 0.085f*speedDirection), groundCheck.position.y), groundRadius, whatIsGround) ) && !backdash && !anim.GetBool("WallJump"))
					grounded = true; 
				else
					grounded = false; 
			}
			
			 // While traversing, ceiling contact or rising faster than 0.5 cancels grounded.
			 if(ceiled && isTraversing)
				grounded = false;
			
			 if(GetComponent<Rigidbody2D>().velocity.y > 0.5f && isTraversing)
				grounded = false;
			 
			anim.SetBool("Ground", grounded);
			
			
			// Two slanted rays start above the body, one tilted right and one tilted left; a hit
			// from either one counts as ceiling.
			hitCeiled = Physics2D.Raycast (new Vector2 (transform.position.x - 0.03f, transform.position.y + yRayCeil), new Vector2(0.1f, lengthRayCeil - 0.05f), lengthRayCeil, whatIsCeiling);
			hitCeiled2 = Physics2D.Raycast (new Vector2 (transform.position.x + xRay - 0.07f, transform.position.y + yRayCeil - 0.03f), new Vector2(-0.1f, lengthRayCeil-0.02f), lengthRayCeil, whatIsCeiling);
			
			
			// Suppressed during backdash or after ceilJump, so jumping off the ceiling does not
			// reattach immediately.
			if((hitCeiled || hitCeiled2) && !backdash && !ceilJump)
				ceiled = true;
			else 
				ceiled = false;
			
			// Only updated in the air; the grounded block below clears it.
			if(!grounded)
				anim.SetBool("Ceiling", ceiled);
			
			if(grounded) {
				// Rays start 1/2.5 of the collider width ahead of centre, at ±1/2.5 of its height,
				// angled toward each other; e.g. a 1×2 collider facing right starts at x+0.4,
				// y±0.8.
				hit = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponent<Collider2D>().bounds.size.x/2.5f*speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y/2.5f), new Vector2(speedDirection/2f*lengthRay, -1f*lengthRay), lengthRay, whatIsWall);
				hit2 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponent<Collider2D>().bounds.size.x/2.5f*speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y/2.5f), new Vector2(speedDirection/2f*lengthRay, 1f*lengthRay), lengthRay, whatIsWall);
			}
			else {
				hit = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponent<Collider2D>().bounds.size.x/2.5f*speedDirection, transform.position.y + GetComponent<Collider2D>().bounds.size.y/2.5f), new Vector2(speedDirection/2f*lengthRay, -1f*lengthRay), lengthRay, whatIsWall);
				hit2 = Physics2D.Raycast (new Vector2 (transform.position.x + GetComponent<Collider2D>().bounds.size.x/2.5f*speedDirection, transform.position.y - GetComponent<Collider2D>().bounds.size.y/2.5f), new Vector2(speedDirection/2f*lengthRay, 1f*lengthRay), lengthRay, whatIsWall);
			}
			
			if(hit || hit2)
				walled = true;
			else
				walled = false;
			
			anim.SetBool("Wall", walled);
			
			// The first nonzero speedDirection starts the run exactly once, because depart then
			// stays true until Start.
			if(speedDirection != 0 && !depart){
				depart = true;
				anim.SetBool("Depart", depart);
				StartRun ();
			}
			
			
			if(walled){ //enfoncement
				anim.SetBool("WallJump", false);
				
				// The character bounces by flipping when it is grounded and not rising (y < 0.2)
				// or on a ceiling; otherwise it enters the wall-jump state, stops running and is
				// pushed 5 * speedDirection into the wall.
				if(((grounded && GetComponent<Rigidbody2D>().velocity.y < 0.2f) || ceiled) && !backdash && flipOK) { //rebond
					Flip();
				}					
				else {
					wallJump = true;
					
					StopRun();
					if(!isAttach && !ceiled) {
						GetComponent<Rigidbody2D>().AddForce(new Vector2(5*speedDirection,0f));
					}
				}
				// Wall contact ends ceiling attachment unless still ceiled.
				if(!ceiled)
					isAttach = false; 
			}
			
			if(wallJump && !walled){
				
				// After leaving the wall, x is 5 * speedDirection for a plain wall jump, otherwise
				// just speedDirection, and it is left alone during backdash.
				if(!justCatapulted && !catapulted && !backdash && justJumped) 
					GetComponent<Rigidbody2D>().velocity = new Vector2(5f*speedDirection, GetComponent<Rigidbody2D>().velocity.y);
				else if(!backdash)
					GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection, GetComponent<Rigidbody2D>().velocity.y);
				
			}			
			
			
			if(grounded)
			{
				anim.SetBool("Ceiling", false);
				jumpForce = sceneJumpForce;
				if(!walled)
					catapulted = false;
				isAttach = false;
				ceilJump = false;
				// jump is set by any airborne, unceiled step, so the first landing after airtime
				// restarts running and flattens for 0.15 s.
				if (jump && depart) {
					StartRun();
					jump = false;
					StartCoroutine(Flatten());
				}
			}
			
			
			// Landing from a wall jump flips again if the character is still against the wall and
			// not rising (y < 0.5), then resumes running.
			if(grounded && wallJump) {
				if(walled && !backdash && flipOK){
					if (GetComponent<Rigidbody2D>().velocity.y < 0.5f)
						Flip();
				}
				wallJump = false;
				StartRun();
			}
			
			// AttachToCeiling sets isAttach at once, so this starts one coroutine per ceiling
			// contact.
			if(ceiled && !isAttach && !groundedAhead){
				if(wallJump)
					wallJump = false;
				
				catapulted = false;
				
				StartRun();
				StartCoroutine(AttachToCeiling());
			}
			
			if(!grounded && !ceiled)
				jump = true;
		}
	}
	
	
	void Update (){

		// O toggles Time.timeScale between 1 and 0.1.
		if(InputManager.instance.keyPressed(KeyCode.O)){
			if(Time.timeScale == 1)
				Time.timeScale = 0.1f;
			else
				Time.timeScale = 1;
		}
		// Cast truncates toward zero: 2.7 gives 2, -0.9 gives 0.
		anim.SetInteger("EtatSaut", (int)GetComponent<Rigidbody2D>().velocity.y);
		if(!isEnded&& !GameController.rotationNow){		
			anim.SetBool("Backdash", backdash);	
			anim.SetBool("Flat", flat);

			if(InputManager.instance.changeKey && controlOK && !backdash){
				if(!grounded && !ceiled && !GameController.rotationNow) {
					// x is set to -3 * speedDirection before Flip, so after the flip the character
					// drifts at 3 in its new direction.
					GetComponent<Rigidbody2D>().velocity = new Vector2(-3 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
				}
				
				if(depart)
					Flip();
				
				else if(!depart) {
					// Before departure a direction change only sets speedDirection to 1;
					// FixedUpdate then detects it and starts the run.
					speedDirection = 1;
				}
			}
			
			if(!ceiled && InputManager.instance.jumpKey && !backdash){
				Jump();
				anim.SetBool("Wall", false);
			}
			
			// Until the next landing restores sceneJumpForce, any further Jump call uses 125.
			if(Input.GetKeyUp(KeyCode.Space))
				jumpForce = 125f;
			
			if(isAttach){
				if(Input.GetKeyDown(KeyCode.Space))
				{
					// ceilJump ends the AttachToCeiling loop and blocks ceiled; restoring gravity
					// lets the body drop.
					ceilJump = true;
					GetComponent<Rigidbody2D>().gravityScale = 1;
				}
			}
		}
		else if(isEnded) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
			GetComponent<Rigidbody2D>().gravityScale = 0;
			StopRun ();
			backdash = false;
			anim.SetBool("Backdash", backdash);
			StartCoroutine (CharaDisappear ());
			Destroy(GetComponent<Collider2D>());
		}
	}
	
	/// <summary>
	/// A wall jump pushes away from the wall (-speedDirection * wallJumpForce) with jumpForce
	/// upward; a plain jump adds jumpForce, then ForceJump lowers later calls to 50.
	/// </summary>
	void Jump(){
		anim.SetBool("Ground", false);
		if(wallJump) {
			GetComponent<Rigidbody2D>().AddForce(new Vector2(-speedDirection*wallJumpForce, jumpForce));
		}
		else {
			if(GetComponent<Rigidbody2D>().velocity.y < -0.1f)
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2 (0, jumpForce+bonusJump));
			}
			else
			{
				GetComponent<Rigidbody2D>().AddForce(new Vector2 (0, jumpForce));
				StartCoroutine(ForceJump());	
			}
		}
	}
	
	IEnumerator ForceJump() {
		yield return new WaitForSeconds (0.05f);
		jumpForce = 50f;
	}
	
	IEnumerator WallJumpFalse() {
		yield return new WaitForSeconds (0.1f);
		anim.SetBool("WallJump", false);
	}
	
	/// <summary>
	/// i runs 2..17, 16 steps; ghosts spawn at i = 3, 6, 9, 12, 15, five of them, with index
	/// i-(i-j) equal to j.
	/// </summary>
	IEnumerator RotationBackDash() {
		int i = 1;
		int j = 0;
		GameObject[] fantome = new GameObject[5];
		while (i < 17) {
			i++;
			
			if(i%3 == 0 && i < 16) {
				// The ghost prefab set is picked by an exact localScale.x of 1 or -1.
				if(this.transform.localScale.x == 1) {
					fantome[i-(i-j)] = Instantiate(prefabBackdash[i-(i-j)], this.transform.position, this.transform.rotation) as GameObject;
				}
				else if(this.transform.localScale.x == -1) {
					fantome[i-(i-j)] = Instantiate(prefabBackdashInv[i-(i-j)], this.transform.position, this.transform.rotation) as GameObject;
				}
				fantome[i-(i-j)].transform.parent = this.transform.parent;
				// Each ghost is destroyed 0.5 s after spawning.
				StartCoroutine(DestroyFantomes(fantome[i-(i-j)]));
				j++;
			}
			
			// Each step forces x = 4 * speedDirection and waits waitRotateBackdash; rotationNow
			// ends the loop early by setting i to 20.
			GetComponent<Rigidbody2D>().velocity = new Vector2(4 * speedDirection, GetComponent<Rigidbody2D>().velocity.y);
			yield return new WaitForSeconds(waitRotateBackdash);
			if(GameController.rotationNow)
				i = 20;
		}
		
		backdash = false;
	}
	
	IEnumerator DestroyFantomes(GameObject fantome) {
		yield return new WaitForSeconds(0.5f);
		Destroy (fantome);
	}
	
	IEnumerator CharaDisappear () {

		// A dead character plays Mort for 0.5 s; otherwise it moves 5% toward the exit once.
		if (gameControllerScript.getCharaIsDead ()) {
			anim.SetBool ("Mort", true);
			yield return new WaitForSeconds (0.5f);
		} else {
			transform.position = Vector3.Lerp (transform.position, gameControllerScript.getPosExit (), 0.05f);
			// Ten steps rotate by 0, 2, ..., 18 degrees (90 in total) and scale by 0.99 each time
			// (about 0.904 overall), each step waitEnd apart.
			for (int i = 0; i<10; i++) {
				GetComponent<Rigidbody2D> ().gravityScale = 0;
				GetComponent<Rigidbody2D> ().velocity = new Vector2 (0, 0);
				transform.Rotate (Vector3.forward * i * 2);
				transform.localScale = new Vector3 (transform.localScale.x * 0.99f, transform.localScale.y * 0.99f);
				yield return new WaitForSeconds (waitEnd);
			}
		}
		
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Zero gravity and an upward y of 2 hold the body on the ceiling; the loop checks its
	/// conditions every waitInAir seconds.
	/// </summary>
	IEnumerator AttachToCeiling(){
		
		isAttach = true;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0,5));
		while(ceiled && !ceilJump && !isEnded && !groundedAhead && !catapulted)
		{
			if(!grounded){
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 2); //petit elan vertical pour mieux se coller au plafond
			}
			
			GetComponent<Rigidbody2D>().gravityScale = 0;
			yield return new WaitForSeconds(waitInAir);
		}
		// On release the body gets running speed with y = 0 unless catapulted, and gravity goes
		// back to 1.
		if(!catapulted) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(speedDirection*maxSpeed, 0);
		}
		
		GetComponent<Rigidbody2D>().gravityScale = 1;
		isAttach = false;
	}
	
	IEnumerator Flatten() {
		flat = true;
		yield return new WaitForSeconds (0.15f);
		flat = false;
	}
	
	/// <summary>
	/// Reverses both speedDirection and the sprite's x scale; a speedDirection of 0 stays 0.
	/// </summary>
	public void Flip() {
		// Switch the way the player is labelled as facing.
		speedDirection *= -1;
		facingRight = !facingRight;

		
		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
	
	/// <summary>
	/// Mirrors only the given transform; speedDirection is left unchanged.
	/// </summary>
	public void FlipImage(Transform t) {
		Vector3 theScale = t.localScale;
		theScale.x *= -1;
		t.localScale = theScale;
	}
	
	void StopRun() { //le perso s'arrete
		this.anim.SetFloat("Speed", 0);
		this.isGone = false;
	}
	
	void StartRun() { //le perso Go
		this.isGone = true;
		this.anim.SetFloat("Speed", 1);
	}

	
	void OnTriggerStay2D(Collider2D other){

		// During backdash, touching a Walls trigger zeroes x velocity unless catapulted.
		if(other.tag=="Walls" && backdash && !catapulted) {

				GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
			
		}
	}
	
	
	void OnTriggerEnter2D(Collider2D other){
		
		// Obstacles reverse the character only while grounded.
		if(other.tag=="Obstacles" && grounded){
			Flip ();
		}
	}
	
	public bool getIsGone(){
		return this.isGone;
	}
	
	public void setIsGone(bool value){
		this.isGone = value;
	}
	
	public bool getControlOK(){
		return this.controlOK;
	}
	
	public void setControlOK(bool value){
		this.controlOK = value;
	}
	
	public bool getIsEnded(){
		return isEnded;
	}
	
	/// <summary>
	/// Setting true makes Update start the freeze-and-disappear sequence.
	/// </summary>
	public void setIsEnded(bool value){
		this.isEnded = value;
	}
	
	public bool getIsGrounded(){
		return grounded;
	}
	
	public bool getIsCeiled() {
		return ceiled;
	}
	
	public int getSpeedDirection() {
		return speedDirection;
	}
	
	/// <summary>
	/// A nonzero value before departure makes FixedUpdate start the run.
	/// </summary>
	public void setSpeedDirection(int value) {
		speedDirection = value;
	}
	
	public bool getIsTraversing() {
		return isTraversing;
	}
	
	public void setIsTraversing (bool value) {
		isTraversing = value;
	}
}
