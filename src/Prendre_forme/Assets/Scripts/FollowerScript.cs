using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Chases `leader` on the plane. When stuck on one axis for 0.75 s it slides along the other axis
/// toward the leader. When stuck on both axes it dashes. Crates tagged "Caisse" that move fast
/// enough hurt it, and the third hit kills it.
/// </summary>
public class FollowerScript : MonoBehaviour
{
	public Transform leader;
	// entité poursuivie

	private Vector2 dir;
	// vectore de direction dans lequel l'entité pourchassée va se déplacer

	// ---  VARIABLES RELATIVES AUX COORDONNEES DE L'ENTITE EVOLUANT SUR LE PLAN --- //
	private float newX;
	// coordonnée en x de l'entité actualisée

	private float newY;
	// coordonnée en y de l'entité actualisée

	// --- VARIABLES DE DEPLACEMENT --- //
	private Vector2 newDir = new Vector2 ();
	// nouvelle direction que prendra l'entité

	private Vector2 dirBlocked = new Vector2 ();
	// direction bloquée

	private float timeStopX;
	// le temps passé stoppé sur l'axe x

	private float timeStopY;
	// le temps passé stoppé sur l'axe y

	private float timeDamage = 0;
	// temps passé au contact des caisses rapides

	// --- VARIABLES DE GESTION DU SENS --- //
	private int lifePoints = 3;

	public float forceImpulsion;
	// force d'impulsion axé selon le coefficient directeur donnée
	// la direction de base de l'entité

	private int sensX;
	// sens initial quand l'entité se bloque sur l'axe de départ

	private int sensY;
	// sens initial quand l'entité se bloque sur l'axe d'arrivée

	private int newSensX;
	// second sens à appliquer sur l'axe x du toutou lorsqu'il prendra sa nouvelle route vers le leader

	private int newSensY;
	// second sens à appliquer sur l'axe y du toutou lorsqu'il prendra sa nouvelle route vers le leader

	// --- VARIABLES DE COLLIDER --- //
	public GameObject starter;
	public GameObject starter2;
	public GameObject stopper;

	private GameObject gameController;
	private GameController gameControllerScript;

	private SoundScript soundScript;

	private Vector2 oldPos;
	// ancienne position de l'entité à l'instance x-1

	private bool blocked;
	// le projectile est-il bloqué ?

	private bool doubleBlocked;
	// le projectile est-il doublement bloqué ?

	private bool blockX = false;
	// blocage sur l'axe x ?

	private bool blockY = false;
	// blocage sur l'axe y ?

	private bool stillColliding = false;
	// l'entité est encore en contact ?

	private bool firstX = false;
	// premier blocage sur l'axe x ?

	private bool firstY = false;
	// premier blocage sur l'axe y ?

	private bool reHit = false;
	// réinitialisation de la collision ?

	private bool hurted;

	private bool isKilled = false;
	// le poursuivant est il en train de succomber ?

	private bool firstKill = false;
	// première entrée dans la fonction AfterKill ?

	private int nbColliding = 0;
	// nb de collider actif sur le poursuivant

	private bool go = false;
	// quand le toutou est réveillé

	private float Xbloquant;
	// endroit où l'entité à été bloqué sur l'axe x

	private float Ybloquant;
	// endroit où l'entité à été bloqué sur l'axe y


	private bool playerDead = false;

	public LayerMask vridnix;

	public float speed;
	// vitesse de l'entité

	private float timeWaitAfterKill = 0;
	// temps d'attente avant destruction du toutou

	void Start()
	{
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController> ();
		soundScript = Bibliotheque.bibliotheque ["soundScript"].GetComponent<SoundScript> ();

		// on initialise sa position en x avec la position de l'entité lors du lancement du jeu
		oldPos = transform.position;

		// initialisation du sens en x et en y
		if (Random.Range(0, 2) == 0) {
			sensX = 1;
			sensY = 1;
			newSensX = 1;
			newSensY = 1;
		} else {
			sensX = -1;
			sensY = -1;
			newSensX = -1;
			newSensY = -1;
		}

		firstX = false;
		firstY = false;
		stillColliding = false;
		reHit = false;
		blockX = false;
		blockY = false;
		isKilled = false;
		firstKill = false;
		go = false;

		StartCoroutine (LetsGo());

		this.GetComponent<AudioSource> ().volume = SoundControl.control.volumeFX;

		if (SceneManager.GetActiveScene().name == "level1_midBoss" && !SoundScript.instance.GetIsPlaying("Buddy"))
		{
			SoundScript.instance.LaunchMusic("Buddy", 2, 0); // buddy
		}
	}

	void Update()
	{

	}

	void FixedUpdate()
	{
		// -------------- DEPLACEMENT ------------------- //

		if (!gameControllerScript.getCharaIsDead () && leader != null && !isKilled && go && !GameController.rotationNow) {

			Vector2 dirLeader = leader.position - transform.position;

			// déviation de direction vers l'objectif selon la plus petite déviation : axe y
			if (Mathf.Abs (dirLeader.x) > Mathf.Abs (dirLeader.y)) {

				// Divides by the larger component so the main axis moves at exactly ±1 and the
				// other axis by less. For example, dirLeader (4, 2) gives newDir (1, 0.5). When
				// |x| equals |y|, neither branch runs and newDir keeps its last value, which
				// starts at zero.
				newDir.x = dirLeader.x / Mathf.Abs (dirLeader.x);
				newDir.y = dirLeader.y / Mathf.Abs (dirLeader.x);

			// déviation de direction vers l'objectif selon la plus petite déviation : axe x
			} else if (Mathf.Abs (dirLeader.x) < Mathf.Abs (dirLeader.y)) {

				newDir.x = dirLeader.x / Mathf.Abs (dirLeader.y);
				newDir.y = dirLeader.y / Mathf.Abs (dirLeader.y);
			}

			if (!blocked && !doubleBlocked) {

				// Velocity is scaled by the physics step, so speed is per step. For example, speed
				// 180 with a 0.02 s step gives 3.6 units per second on the main axis.
				this.GetComponent<Rigidbody2D>().velocity = newDir * speed * Time.deltaTime;

			} else if (!doubleBlocked) {

				// During a double block, velocity is left alone so the dash set in
				// DashDoubleBlocked keeps running.
				this.GetComponent<Rigidbody2D>().velocity = speed * dirBlocked * Time.deltaTime;
			}
		}
		else
		{
			this.GetComponent<Rigidbody2D>().velocity = new Vector2 (0, 0);
		}

		// ------------------------ BLOCAGE ----------------------------- //

		if (!gameControllerScript.getCharaIsDead () && !isKilled && go && !GameController.rotationNow) {

			// An axis counts as stalled only while at least one trigger is touching and the move
			// since the last step is under 0.01.
			if (Mathf.Abs (transform.position.x - oldPos.x) < 0.01f && nbColliding != 0) {

				timeStopX += Time.deltaTime;

			} else {
				GetComponent<Animator> ().SetBool ("Dash", false);
				blocked = false;
				blockX = false;
				timeStopX = 0;
				firstX = false;
			}
			
			// After 0.75 s stalled on x, it slides on y. If y is already blocked, both axes are
			// stuck and it dashes instead.
			if (timeStopX > 0.75f) {
				
				if (!blockY) {
					
					Xbloquant = transform.position.x;
					GetComponent<Animator> ().SetBool ("Dash", true);
					blocked = true;
					blockX = true;

					// The slide sense is picked once per block (firstX), so it does not flip every
					// step as the leader moves.
					if (!firstX && leader != null) {
						if (leader.position.y - transform.position.y > 0) {
							sensY = 1;
						} else {
							sensY = -1;
						}
					}
					
					dirBlocked = new Vector2 (0, sensY);
					firstX = true;

				} else if (!doubleBlocked && leader != null) {
					DoubleBlocked ();
				}
				
			}
			
			if (Mathf.Abs (transform.position.y - oldPos.y) < 0.01f && nbColliding != 0) {

				timeStopY += Time.deltaTime;

			} else {
				GetComponent<Animator> ().SetBool ("Dash", false);
				blocked = false;
				blockY = false;
				timeStopY = 0;
				firstY = false;
			}

			if (timeStopY > 0.75f) {
				
				// A y stall starts an x slide only when no x block has started. Otherwise it goes
				// to the double-block dash.
				if (!firstX) {
					
					Ybloquant = transform.position.y;
					GetComponent<Animator> ().SetBool ("Dash", true);
					blocked = true;
					blockY = true;
					
					if (!firstY && leader != null) {
						
						if (leader.position.x - transform.position.x > 0) {
							sensX = 1;
						} else {
							sensX = -1;
						}
					}
					
					dirBlocked = new Vector2 (sensX, 0);
					firstY = true;
					
				} else if (!doubleBlocked && leader != null) {
					DoubleBlocked ();
				}
			}

			// on enregistre la position du projectile au fur et à mesure pour noter les changements d'axes
			oldPos = transform.position;

			// on ajoute le temps que l'on passe au contact des caisses rapides
			if (stillColliding) {

				timeDamage += Time.deltaTime;

			} else {

				timeDamage = 0;
			}

			// Damage needs 0.15 s of contact with a crate moving faster than 0.75 on an axis.
			// reHit limits this to one hit per contact and is cleared in OnTriggerExit2D.
			if (timeDamage > 0.15f && !reHit) {

				// hurted blocks further damage for 1 s (see CooldownHurt). At one life point, the
				// hit kills instead of hurting.
				if (!hurted) {
					if (lifePoints > 1) {
						
						HurtToutou ();

					} else {
						
						KillToutou ();
					}
				}
				

				timeDamage = 0;
				reHit = true;
			}

			// playerDead keeps KillThePlayer to a single call.
			if (Physics2D.OverlapCircle (transform.position, 0.2f, vridnix) && !playerDead)
			{
				playerDead = true;
				KillThePlayer ();
			}
		} 
		else if (isKilled && !firstKill) {
			
			// Time.timeScale is 0.2 here (set in KillToutou), so 0.5 s of game time lasts about
			// 2.5 real seconds. firstKill makes AfterKill run once.
			Debug.Log (timeWaitAfterKill);
			timeWaitAfterKill += Time.deltaTime;

			if (timeWaitAfterKill > 0.5f) {
				
				firstKill = true;
				AfterKill ();
			}
		}
	}


	/// <summary>
	/// Movement and stall checks stay off for the first second because go is false.
	/// </summary>
	IEnumerator LetsGo()
	{
		yield return new WaitForSeconds (1f);
		go = true;
	}


	/// <summary>
	/// Dashes on y when the x gap is larger, and on x otherwise. When both gaps are equal, no dash
	/// starts.
	/// </summary>
	void DoubleBlocked()
	{
		blocked = false;
		doubleBlocked = true;

		Vector2 dirLeader = leader.position - transform.position;

		// déviation de direction vers l'objectif selon la plus petite déviation : axe y
		if (Mathf.Abs (dirLeader.x) > Mathf.Abs (dirLeader.y)) {

			StartCoroutine (DashDoubleBlocked (0));

		// déviation de direction vers l'objectif selon la plus petite déviation : axe x
		} else if (Mathf.Abs (dirLeader.x) < Mathf.Abs (dirLeader.y)) {

			StartCoroutine (DashDoubleBlocked (1));
		}
	}


	IEnumerator DashDoubleBlocked (int sens)
	{
		Vector2 dashDir = new Vector2 ();

		// Each dash reverses that axis's sense, so the next double block tries the other way.
		if (sens == 0) {
			dashDir = new Vector2 (0, newSensY);
			newSensY *= -1;
		}
		if (sens == 1) {
			dashDir = new Vector2 (newSensX, 0);
			newSensX *= -1;
		}

		// Set once. FixedUpdate does not overwrite velocity while doubleBlocked is true.
		this.GetComponent<Rigidbody2D>().velocity = dashDir * speed * Time.deltaTime;

		// After the dash, all block state is cleared so stall timing starts fresh.
		yield return new WaitForSeconds (0.75f);

		doubleBlocked = false;
		firstX = false;
		firstY = false;
		timeStopX = 0;
		timeStopY = 0;
	}


	void KillThePlayer()
	{
		soundScript.PlaySound ("end_failure");

		gameControllerScript.setCharaIsDead (true);

		SoundScript.instance.stopMusic("The Watcher"); // ON ARRETE LA MUSIQUE DU BOSS

		if (GameObject.Find("caisse") == null)
		{
			SoundScript.instance.stopMusic("Buddy"); // on arrete deja la musique de base 
		}
	}


	void OnTriggerEnter2D (Collider2D other)
	{
		// Counts every trigger regardless of tag. It must stay paired with the decrement in
		// OnTriggerExit2D.
		nbColliding += 1;

		if (other.tag == "Caisse") {

			// A crate faster than 3.5 on either axis hurts on entry. Slower crates, above 0.75,
			// hurt through the contact timer in FixedUpdate.
			if (other.GetComponent<Rigidbody2D> ().velocity.x > 3.5 || other.GetComponent<Rigidbody2D> ().velocity.x < -3.5 || other.GetComponent<Rigidbody2D> ().velocity.y > 3.5 || other.GetComponent<Rigidbody2D> ().velocity.y < -3.5) {

				if (!hurted) {
					if (lifePoints > 1) {

						HurtToutou ();

					} else {

						KillToutou ();
					}
				}
			}
		}
	}


	void OnTriggerStay2D (Collider2D other)
	{
		if (other.tag == "Caisse") {

			if (other.GetComponent<Rigidbody2D> ().velocity.x > 0.75f || other.GetComponent<Rigidbody2D> ().velocity.x < -0.75f || other.GetComponent<Rigidbody2D> ().velocity.y > 0.75f || other.GetComponent<Rigidbody2D> ().velocity.y < -0.75f) {

				stillColliding = true;

			} else {
				
				stillColliding = false;
			}
		} 
	}


	void KillToutou()
	{
		starter2.SetActive (true);
		Bibliotheque.bibliotheque ["gameController"].GetComponent <GameController> ().echapOK = false;

		Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<CameraShake>().Shake(Camera.main.gameObject, 0.001f, 0.2f, false, 0f, 0, true);

		SoundScript.instance.stopMusic("Buddy", 1); // on arrete la musique de base 

		SoundScript.instance.PlaySound("Toutou_preDeath");

		// Slow motion lasts until AfterKill sets the scale back to 1. Colliders are turned off so
		// no further triggers arrive.
		Time.timeScale = 0.2f;
		isKilled = true;

		this.GetComponent<AudioSource>().enabled = false;

		GetComponent<Animator> ().SetBool ("Hurt", true);
		for (int i = 0; i < GetComponents<Collider2D>().Length; i++) {
			GetComponents<Collider2D> () [i].enabled = false;
		}
	}


	void AfterKill()
	{
		Time.timeScale = 1f;

		// on affiche le nivrod
		stopper.SetActive (true);

		Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<ActionEnableControl> ().EnableControl (GameObject.FindGameObjectWithTag ("Player"), 0, false);
		StartCoroutine (SlowKill ());
	}


	IEnumerator SlowKill()
	{

		yield return new WaitForSeconds (1f);
		GetComponent<Animator> ().SetBool ("Hurt", true);
		yield return new WaitForSeconds (0.2f);
		SoundScript.instance.StopSound ("Toutou_preDeath");
		SoundScript.instance.PlaySound ("Toutou_Death");
		SoundScript.instance.LaunchMusic("wind", 2, 0);
		GetComponent<Animator> ().SetBool ("Death", true);
		starter.SetActive (true);
		yield return new WaitForSeconds (1f);

		Destroy (gameObject);
	}


	void HurtToutou()
	{
		hurted = true;
		SoundScript.instance.PlaySound ("Toutou_Hurt");

		GetComponent<Animator> ().SetBool ("Hurt", true);

		// Only reached while lifePoints > 1. Going 3→2 shows the wound sprite and sets speed to
		// 180. Going 2→1 hides it and sets speed to 210.
		lifePoints -= 1;
		if (lifePoints == 2) {
			ShowBlessure (true);
			speed = 180;
		} else {
			ShowBlessure (false);
			speed = 210;
		}
		GetComponent<Animator> ().SetInteger ("LifePoints", lifePoints);

		StartCoroutine (CooldownHurt ());

		Debug.Log (lifePoints);
	}


	void ShowBlessure(bool value)
	{
		// Index 0 is this object's own transform, so index 1 is the first child in hierarchy
		// order.
		GetComponentsInChildren<Transform> () [1].GetComponent<SpriteRenderer>().enabled = value;
	}
		

	IEnumerator CooldownHurt()
	{
		yield return new WaitForSeconds (0.2f);
		GetComponent<Animator> ().SetBool ("Hurt", false);

		yield return new WaitForSeconds (0.8f);

		hurted = false;
	}


	void OnTriggerExit2D (Collider2D other)
	{
		nbColliding -= 1;

		if (other.tag == "Caisse") {

			stillColliding = false;
			reHit = false;
		}
	}


	/// <summary>
	/// Hides the chaser and activates starter after 1 s, without destroying the object.
	/// </summary>
	public void KillRenderer()
	{
		GetComponent<Animator> ().enabled = false;
		GetComponent<Renderer> ().enabled = false;

		StartCoroutine(SlowKill2());
	}


	IEnumerator SlowKill2()
	{
		yield return new WaitForSeconds (1f);
		starter.SetActive (true);
	}
}
