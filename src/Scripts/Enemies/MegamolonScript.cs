/*
 * Drives a walking enemy that patrols left and right, turns at ledges and walls, and rides faster
 * when standing on another enemy. Start picks or applies the walking direction and caches shared
 * scene objects. Each Update first applies a velocity from the ground and enemy checks taken at
 * the end of the previous Update, then records where the player stands relative to it, then
 * re-probes ground, enemies, the ledge ahead and walls to decide on a turn. FixedUpdate watches
 * for the enemy being stuck and nudges it loose. Other scripts freeze it through setImmobile and
 * through the public catapult flags.
 */
using UnityEngine;
using System.Collections;

public class MegamolonScript : EnemyScript {
    RaycastHit2D hit;
    RaycastHit2D hitWall1;
    RaycastHit2D hitWall2;
    Vector2 vect;
    bool grounded;
    bool enemyBelow;
    public bool below;
    public bool belowCeiling;
    float timeElapsed;
    public LayerMask whatIsWall;
    public LayerMask whatIsGround;
    public LayerMask whatIsEnemy;
    public Transform groundCheck;
    GameObject hat;
    public bool catapulted;
    public bool justCatapulted;
    bool immobile;
    bool wasOnTop;
    float maxSpeed2;
    Animator anim;
	
    // Use this for initialization
    void Start () {
        if(sens == 0) {
            if(Random.Range(0, 2) == 1) {
                sens = -1;
                Flip(true);
            } else {
                sens = 1;
            }
        } else if(sens == -1) {
            Flip(true);
        }
        character = Bibliotheque.bibliotheque["character"];
        charaScript = character.GetComponent<CharacterControllerScript> ();
        anim = GetComponent<Animator>();
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController> ();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
        immobile = false;
        catapulted = false;
        timeElapsed = 0;
        justCatapulted = false;
        belowCeiling = false;
        enemyBelow = false;
        // Walking on top of another enemy uses this faster speed: maxSpeed 3 gives 5.
        maxSpeed2 = maxSpeed + 2;
        GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        if (maxSpeed > 0)
        {
            anim.SetBool("Depart", true);
        }
    }
	
    // Update is called once per frame
    void Update () {
        // While the global rotation runs, all motion is cancelled so the enemy stays put.
        if(GameController.rotationNow == true) {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        } else {
            // The catapult flags keep this code from overriding a launch velocity until the enemy
            // lands again.
            if(grounded == true || enemyBelow == true) {
                if (justCatapulted == false)
                {
                    if (immobile == false)
                    {
                        if (grounded == true)
                        {
                            // Coming down from an enemy's back onto ground turns the enemy around
                            // once.
                            if (wasOnTop == true) {
                                Flip(false);
                                wasOnTop = false;
                            }
                            GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed, GetComponent<Rigidbody2D>().velocity.y);
                        }
                        if (enemyBelow)
                        {
                            wasOnTop = true;
                            // With sens -1 and maxSpeed2 5 this sets x velocity to -5 and keeps
                            // the current vertical speed.
                            GetComponent<Rigidbody2D>().velocity = new Vector2(sens * maxSpeed2, GetComponent<Rigidbody2D>().velocity.y);
                        }
                        catapulted = false;
                    }
                }
            } else if(catapulted == false && justCatapulted == false) {
                // In free fall with no catapult, horizontal drift is stopped so it drops straight
                // down.
                GetComponent<Rigidbody2D>().velocity = new Vector2(0, GetComponent<Rigidbody2D>().velocity.y);
            }
        }

        if (character != null) {
            if (charaScript.getIsEnded() == false) {
                // The player counts as below when under the top edge of this sprite, which is half
                // the renderer height above its position.
                if(character.transform.position.y < (transform.position.y + GetComponent<Renderer>().bounds.size.y / 2)) {
                    below = true;
                } else {
                    below = false;
                }
                // belowCeiling also needs the player to be under the bottom edge and the character
                // script to report being ceiled.
                if (character.transform.position.y < (transform.position.y - GetComponent<Renderer>().bounds.size.y / 2) && charaScript.getIsCeiled()) {
                    belowCeiling = true;
                } else {
                    belowCeiling = false;
                }
            }
        }
        // Both checks use the same small circle just above groundCheck, and they only take effect
        // in the next Update.
        grounded = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsGround);
        enemyBelow = Physics2D.OverlapCircle(new Vector2(groundCheck.position.x, groundCheck.position.y + 0.1f), 0.1f, whatIsEnemy);
        // Short ray slanting down and forward from the front-bottom of the sprite; no hit means
        // there is no ground ahead.
        hit = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x / 2.5f * sens, transform.position.y - GetComponent<Renderer>().bounds.size.y / 2.5f), new Vector2(GetComponent<Renderer>().bounds.size.x / 8f * sens, -GetComponent<Renderer>().bounds.size.y / 5f), 0.13f, whatIsGround);
        // Two horizontal rays from the front edge, at a quarter height above and below the centre,
        // detect a wall in front.
        hitWall1 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x / 2.5f * sens, transform.position.y + GetComponent<Renderer>().bounds.size.y / 4f), new Vector2(GetComponent<Renderer>().bounds.size.x / 2f * sens, 0), 0.14f, whatIsWall);
        hitWall2 = Physics2D.Raycast(new Vector2(transform.position.x + GetComponent<Renderer>().bounds.size.x / 2.5f * sens, transform.position.y - GetComponent<Renderer>().bounds.size.y / 4f), new Vector2(GetComponent<Renderer>().bounds.size.x / 2f * sens, 0), 0.14f, whatIsWall);
        if (!hit || hitWall1 || hitWall2) {
            // Turning is only allowed while walking on ground, so it is not triggered in the air,
            // during a catapult, during rotation or on an enemy's back.
            if (grounded == true && immobile == false && catapulted == false && immobile == false && GameController.rotationNow == false && enemyBelow == false) {
                Flip(false);
            }
        }
    }

    /// <summary>
    /// Stuck detection: both velocity components within 0.5 of zero add the physics step to
    /// timeElapsed, unless the enemy is meant to stand still (maxSpeed 0).
    /// </summary>
    void FixedUpdate () {
        if (GetComponent<Rigidbody2D>().velocity.x < 0.5)
        {
            if (GetComponent<Rigidbody2D>().velocity.x > -0.5)
            {
                if (GetComponent<Rigidbody2D>().velocity.y < 0.5)
                {
                    if (GetComponent<Rigidbody2D>().velocity.y > -0.5)
                    {
                        if (maxSpeed != 0)
                        {
                            timeElapsed = timeElapsed + Time.deltaTime;
                        }
                    }
                }
            }
        }
        // After more than two seconds stuck, the enemy is tilted 45 degrees for a moment and
        // turned around, then the timer restarts.
        if(timeElapsed > 2) {
            transform.Rotate(new Vector3(0, 0, 45));
            StartCoroutine(PutBackStraight());
            Flip(false);
            timeElapsed = 0;
        }
    }

    /// <summary>
    /// Undoes the 45 degree tilt after 0.02 seconds, so the kick lasts only a physics step or two.
    /// </summary>
    IEnumerator PutBackStraight() {
        yield return new WaitForSeconds(0.02f);
        transform.Rotate(new Vector3(0, 0, -45));
    }

    public bool getImmobile () {
        return immobile;
    }

    /// <summary>
    /// The new value takes effect after 0.1 seconds, but the stuck timer is reset at once.
    /// </summary>
    public void setImmobile(bool value) {
        StartCoroutine(GoImmobile(value));
        timeElapsed = 0;
    }

    IEnumerator GoImmobile(bool value) {
        yield return new WaitForSeconds(0.1f);
        immobile = value;
    }
}
