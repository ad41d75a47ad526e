using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Walker that turns at ledges and walls, and runs at maxSpeed + 2 while standing on another enemy.
/// </summary>
public class Enemy1Script : EnemyScript {

	
	//pour les raycast
	private RaycastHit2D hit;
	private RaycastHit2D hitWall1;
	private RaycastHit2D hitWall2;
	private Vector2 vect;
	
	private bool grounded;
	private bool enemyBelow;
	public bool below;
	public bool belowCeiling;
	private float timeElapsed;
	
	public LayerMask whatIsWall;
	public LayerMask whatIsGround;  //pour reconnaitre le terrain
	public LayerMask whatIsEnemy;  //pour reconnaitre les ennemis au sol
	public Transform groundCheck;  //point où se trouve le ground check
	
	private GameObject hat; //pour ramasser les chapeaux après la mort
	public bool catapulted;  //pour la catapulte
	public bool justCatapulted;  //catapultée juste avant
	private bool immobile;  //pour le rendre immobile
	
	private bool wasOnTop;  //pour savoir si l'enemi va se mettre dessous un autre pour revenir à sa direction initial
	private float maxSpeed2;  //pour l'augementation de sa vitesse
	
	/*=====================================================================
	 * 	Fonctions Generales
	 * ===================================================================*/
	// Use this for initialization
	void Start () {
		
		
		// A sens of 0 picks -1 or 1 at random. Either way, sens always ends as ±1 and is used as a
		// velocity and ray multiplier.
		if (sens == 0) {
			if (Random.Range(0, 2) == 1){
				sens = -1;
				Flip (true);
			} else {
				sens = 1;
			}
		} else if (sens == -1) {
			Flip (true);
		}
		
		//trouve les différents gameobject 
		character = Bibliotheque.bibliotheque["character"];
		charaScript = character.GetComponent<CharacterControllerScript>();
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();

		
		immobile = false;
		catapulted = false;
		timeElapsed = 0f;
		justCatapulted = false;
		belowCeiling = false;
		enemyBelow = false;
		// Computed once here, so later changes to maxSpeed do not carry over.
		maxSpeed2 = maxSpeed + 2;
		GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;	
	}
	
	// Update is called once per frame
	void Update () {

		if (GameController.rotationNow) {
			GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0);
		} else {
			//on vérifie si le personnage est à sa hauteur
			if ((grounded || (enemyBelow))
			    && !justCatapulted) {
				if (!immobile) {
					if (grounded) {
						// Returning to the ground after riding another enemy flips it once.
						if (wasOnTop) {
							Flip(false);
							wasOnTop = false;
						}
						GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
					}
					
					// When both checks hold, this assignment runs last and the faster speed wins.
					if (enemyBelow) {
						wasOnTop = true;
						GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed2, GetComponent<Rigidbody2D>().velocity.y);
					}
					catapulted = false;
				} 
			} else if (!catapulted
			           && !justCatapulted) {
				GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
			}
		}
		if (character != null) {
			if (!charaScript.getIsEnded()){
				
				//vérifier li le personnage est en bas ou en haut
				if (character.transform.position.y < transform.position.y + GetComponent<Renderer>().bounds.size.y / 2) {
					below = true;
				} else {
					below = false;
				}
				
				//vérifier s'il est en bas quand il est isTraversing
				if (character.transform.position.y  < transform.position.y - GetComponent<Renderer>().bounds.size.y / 2
				    && (charaScript.getIsCeiled())) {
					belowCeiling = true;
				} else {
					belowCeiling = false;
				}
			}
		}
		
		//voir s'il est au sol
		grounded = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, 
		                                                 groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
		
		enemyBelow = Physics2D.OverlapCircle (new Vector2 (groundCheck.position.x, 
		                                                   groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);
		
		//debut raycast
		hit = Physics2D.Raycast (new Vector2 (transform.position.x 
		                                      + GetComponent<Renderer>().bounds.size.x / 2.5f * sens,
		                                      transform.position.y 
		                                      - GetComponent<Renderer>().bounds.size.y / 2.5f),
		                         new Vector2 (GetComponent<Renderer>().bounds.size.x / 8f * sens, 
		                                      -GetComponent<Renderer>().bounds.size.y / 5f), 
		                         0.13f, whatIsGround);
		
		hitWall1 = Physics2D.Raycast (new Vector2 (transform.position.x 
		                                           + GetComponent<Renderer>().bounds.size.x / 2.5f * sens,
		                                           transform.position.y 
		                                           + GetComponent<Renderer>().bounds.size.y / 4f),
		                              new Vector2 (GetComponent<Renderer>().bounds.size.x / 2f * sens, 0), 
		                              0.08f, whatIsWall);
		
		hitWall2 = Physics2D.Raycast (new Vector2 (transform.position.x 
		                                           + GetComponent<Renderer>().bounds.size.x / 2.5f * sens,
		                                           transform.position.y 
		                                           - GetComponent<Renderer>().bounds.size.y / 4f),
		                              new Vector2 (GetComponent<Renderer>().bounds.size.x / 2f * sens, 0), 
		                              0.08f, whatIsWall);
		//fin raycast
		
		//on reconnaît la présence d'un mur ou pas hors d'un sol
		if (!hit || hitWall1 || hitWall2) {
			if (grounded
			    && !immobile
			    && !catapulted
			    && !immobile 
			    && !GameController.rotationNow
			    && !enemyBelow) 
			{
				Flip (false);
			}
		}
	}
	
	//pour les forces physique
	void FixedUpdate () {
		
		//on compte le temps écoulé pendant qu'il ne bouge pas
		if (GetComponent<Rigidbody2D>().velocity.x < 0.5) {
			if(GetComponent<Rigidbody2D>().velocity.x > -0.5) {
				if (GetComponent<Rigidbody2D>().velocity.y < 0.5) {
					if(GetComponent<Rigidbody2D>().velocity.y > -0.5) {
						timeElapsed += Time.deltaTime;
					}
				}
			}
		}
		
		//si le temps écoulé atteint 2 secondes, il se remet à bouger
		if (timeElapsed > 2) {
			transform.Rotate(new Vector3 (0, 0, 45));
			StartCoroutine (PutBackStraight ());
			Flip (false);
			timeElapsed = 0;
		}
	}
	
	//pour mettre straight son sprite
	IEnumerator PutBackStraight () {
		yield return new WaitForSeconds (0.02f);
		transform.Rotate(new Vector3 (0, 0, -45));
	}
	
	/*=====================================================================
	 * 	Getter Setter
	 * ===================================================================*/
	public bool getImmobile () {
		return immobile;
	}
	
	/// <summary>
	/// The timer resets at once, but immobile changes only 0.1 s later.
	/// </summary>
	public void setImmobile (bool value) {
		StartCoroutine (GoImmobile (value));
		timeElapsed = 0;
	}
	
	IEnumerator GoImmobile (bool value) {
		yield return new WaitForSeconds (0.1f);
		immobile = value;
	}
}
