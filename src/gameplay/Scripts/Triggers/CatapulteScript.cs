/*
 * Launches whatever enters its trigger. On entry it plays the shoot animation, plays a sound if
 * the catapult is visible and computes an ejection vector from the base to the catapult. The
 * player gets a velocity along the state direction (1 up, 2 right, 3 down, 4 left), while enemy1
 * and enemy2 receive the ejection as a force. Coroutines later reset the animation, the player's
 * flip permission, the static catapult flags on CharacterControllerScript and the enemy flags.
 * justCatapulted is static and cleared on exit, so it is shared by every catapult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CatapulteScript : MonoBehaviour
{
	public int forceEjection = 9000 ;
	public int forceXLeft = -20;
	public int forceXRight = 20;
	public int forceYDown = -24;
	public int forceYUp = 24;
	public float waitCatapult = 0.25f;
	public int state;
	public Transform baseCatapulte;
	/// <summary>
	/// Start sets this to base minus catapult, but every trigger entry overwrites it with the
	/// opposite direction, scaled.
	/// </summary>
	private Vector2 ejection;
	private GameObject character;
	bool shoot;
	Animator anim;
	CharacterControllerScript charaScript;
	private Enemy2Script enemy2Script;
	private Enemy1Script enemy1Script;	
	private GameObject gameController;
	SoundScript soundScript;
	/// <summary>
	/// i counts player launches and is only ever incremented. force keeps the chosen impulse so it
	/// can be reused as the velocity.
	/// </summary>
	int i,force;

	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator>();
		ejection = new Vector2 (baseCatapulte.position.x - transform.position.x, baseCatapulte.position.y - transform.position.y);
		character = Bibliotheque.bibliotheque["character"];
		charaScript = character.GetComponent<CharacterControllerScript> ();
		gameController = Bibliotheque.bibliotheque["gameController"];
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
		i = 0;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter2D (Collider2D other)
	{
        shoot = true;
        anim.SetBool("shoot", shoot);

        if (GetComponent<Renderer>().isVisible)
        {
            soundScript.PlaySound("catapult", -1, 0);
        }


		// For example, with the catapult at (0,1), the base at (0,0) and forceEjection 9000,
		// ejection becomes (0, 6000), pointing from the base toward the catapult.
		ejection=new Vector2((transform.position.x-baseCatapulte.position.x)*forceEjection/1.5f,(transform.position.y-baseCatapulte.position.y)*forceEjection/1.5f);
		//Si c'est le personnage qui entre dans le declencheur, on lui ajoute une force
		if (other.tag == "Player")
		{
			character = Bibliotheque.bibliotheque["character"];
			charaScript = character.GetComponent<CharacterControllerScript> ();

			// While the static flag is set, no catapult launches the player again. OnTriggerExit2D
			// clears it.
			if (!CharacterControllerScript.justCatapulted)
			{
				CharacterControllerScript.justCatapulted = true;
				charaScript.flipOK=false;
				StartCoroutine (CharaCatapulted ());
				i++;
				// Velocity is zeroed so the impulse starts from rest.
				other.GetComponent<Rigidbody2D> ().velocity=new Vector2(0,0);
				// For horizontal states, the character is flipped only when isFlip is false. After
				// the impulse, the velocity is overwritten with (force, 0), so state 2 leaves a
				// speed of exactly 20 with the default fields.
				if(state==2||state==4)
				{
					if(!CharacterControllerScript.isFlip)
					charaScript.Flip();
					if(state==2)
					{
						other.GetComponent<Rigidbody2D>().AddForce(new Vector2 (forceXRight, 0),ForceMode2D.Impulse);
						force=forceXRight;
					}
					if(state==4)
					{
						other.GetComponent<Rigidbody2D>().AddForce(new Vector2 (forceXLeft, 0),ForceMode2D.Impulse);
						force=forceXLeft;
					}
					other.GetComponent<Rigidbody2D> ().velocity=new Vector2(force,0);
				}
				else
				{
                    if(state==1)
                    {
                        other.GetComponent<Rigidbody2D>().AddForce(new Vector2(other.GetComponent<Rigidbody2D>().velocity.x, forceYUp), ForceMode2D.Impulse);
                        force = forceYUp;
                    }
                    if(state==3)
                    {
                        CharacterControllerScript.catapultedCeil = true;
                        other.GetComponent<Rigidbody2D>().AddForce(new Vector2(other.GetComponent<Rigidbody2D>().velocity.x, forceYDown), ForceMode2D.Impulse);
                        force = forceYDown;
                    }
					
					// Vertical launches keep the run speed, maxSpeed times speedDirection, on x
					// and use force on y. A state outside 1 to 4 reuses the force from the
					// previous launch, or 0 on the first one.
					other.GetComponent<Rigidbody2D> ().velocity = new Vector2 (charaScript.maxSpeed*charaScript.speedDirection, force);
				}

				charaScript.setJump (false);
				// Exit sets the static catapulted flag to true, and this coroutine clears it
				// waitCatapult seconds after entry. The flag therefore stays true only if the
				// player leaves within that time.
				StartCoroutine (CatapultFalse ());
			}
            
		}

	// enemy1 is recognized by its parent's tag and name. Its own justCatapulted flag blocks a
	// repeat force until FoeCatapulted clears it 0.05 s later.
	if (other.transform.parent.tag == "Foes" && other.transform.parent.name == "enemy1")
		{
		enemy1Script=other.transform.parent.GetComponent<Enemy1Script>();
		if (!enemy1Script.justCatapulted)
		{
			if(state==2||state==4)
			enemy1Script.Flip (false);
			enemy1Script.justCatapulted=true;
			other.transform.parent.GetComponent<Rigidbody2D>().AddForce(ejection);
			StartCoroutine (FoeCatapulted (other));
		}
		}
		// enemy2 has no such guard, so every entry adds the force again.
		if (other.tag == "Rampant" && other.name=="enemy2")
		{
			other.GetComponent<Rigidbody2D>().velocity=new Vector2(0,0);
			enemy2Script=other.GetComponent<Enemy2Script>();
			other.GetComponent<Rigidbody2D>().AddForce(ejection);
			enemy2Script.setCatapultState(state);
			enemy2Script.SetCatapulted(true);
		}
		// The animation cooldown starts on every entry, whatever collider entered.
		StartCoroutine (CooldownCatapulte ());
	}

	void OnTriggerExit2D (Collider2D other)
	{
		if (other.tag == "Player")
		{
			CharacterControllerScript.catapulted = true;
			CharacterControllerScript.justCatapulted = false;
		}
	}

	IEnumerator CatapultFalse ()
	{
		yield return new WaitForSeconds (waitCatapult);
		CharacterControllerScript.catapulted = false;
	}

	IEnumerator CooldownCatapulte ()
	{
		yield return new WaitForSeconds (0.2f);
		shoot = false;
		anim.SetBool("shoot",shoot);
    }


	IEnumerator CharaCatapulted ()
	{
		yield return new WaitForSeconds (0.5f);
		charaScript.flipOK=true;
	}

	IEnumerator FoeCatapulted (Collider2D other)
	{
		yield return new WaitForSeconds (0.05f);
		// The parent's script is fetched again after the wait instead of reusing the field, which
		// another entry may have changed.
		enemy1Script= other.transform.parent.GetComponent<Enemy1Script> ();
		enemy1Script.catapulted = true;
		enemy1Script.justCatapulted = false;
	}
}
