/*
 * Moves a projectile at a set velocity, kills the player on contact, and removes itself after
 * about 20 seconds. The velocity is rewritten each frame except during the global rotation.
 */
using UnityEngine;
using System.Collections;

public class ProjectileScript : MonoBehaviour {

    public Vector2 direction = new Vector2();
    GameObject gameController;
    GameController gameControllerScript;
    SoundScript soundScript;

    // Use this for initialization
	void Start () {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController> ();
        soundScript = Bibliotheque.bibliotheque ["soundScript"].GetComponent<SoundScript>();
        StartCoroutine (DestroyProjectile (20));
    }
	
	// Update is called once per frame
	void Update () {
        if(GameController.rotationNow == false) {
            // During rotation the velocity is just not written here, so whatever the physics body
            // holds stays in effect.
            GetComponent<Rigidbody2D>().velocity = direction;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Player") {
            gameControllerScript.setCharaIsDead (true);
			soundScript.PlaySound ("end_failure");
			Destroy (gameObject);
        }
    }


    public void SetDirection(Vector2 vectorValue) {
        direction = vectorValue;
    }

    /// <summary>
    /// If the lifetime runs out during a rotation, removal is retried every 2 seconds until the
    /// rotation ends.
    /// </summary>
    IEnumerator DestroyProjectile(int value) {
        yield return new WaitForSeconds(value);
        if (GameController.rotationNow == false) {
            Destroy(gameObject);
        } else {
            StartCoroutine(DestroyProjectile(2));
        }
	}
}
