/*
 * Destroys foes that enter the crate's trigger while sitting below it, so the crate crushes them.
 * The foe's name picks which height test applies.
 */
using UnityEngine;

public class CrateScript : MonoBehaviour
{
	private GameObject character;
	private CharacterControllerScript charaScript;
	private GameObject gameController;
	GameController gameControllerScript;
	
	// Use this for initialization
	void Start ()
	{
		character = Bibliotheque.bibliotheque["character"];
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController> ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	void OnTriggerEnter2D (Collider2D other)
	{

		if (other.tag == "Player")
		{
			if(transform.position.y-0.25f>character.transform.position.y+0.2){
			}
		}
		if (other.tag == "Foes")
		{
            // For "enemy1(Clone)", the crate's centre minus a quarter of its height must be above
            // the foe's top. For example, a crate at y 2 with height 1 gives 1.75, a foe at y 1
            // with height 1 has its top at 1.5, and the foe is destroyed. For "enemy2", the
            // crate's centre must be above the foe's y plus a fifth of its height.
            if (((other.name == "enemy1(Clone)")&&(transform.position.y - GetComponent<Renderer>().bounds.size.y / 4 > other.transform.position.y + other.GetComponent<Renderer>().bounds.size.y / 2))||((other.name == "enemy2")&&(transform.position.y>other.transform.position.y+other.GetComponent<Renderer>().bounds.size.y/5)))
            {
				Destroy(other.gameObject);
			}
		}
	}
}
