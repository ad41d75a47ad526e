/*
 * Moves a projectile at a fixed velocity in one of four axis directions and kills the player on
 * contact. Another script sets its speed through one of the SetSpeed overloads, because both
 * speeds stay 0 until then. The static rotation flag freezes every instance at once, and the
 * velocity is reapplied each physics step so it picks up again afterwards.
 */
using UnityEngine;

public class MissileStalagtiteScript : MonoBehaviour {
    private float _speedX;
    private float _speedY;
    private int _sens;
    public float _maxSpeed = 2;
    public int _typeMissile;
    public static bool rotation;

    private GameObject gameController;
    private GameController gameControllerScript;
    private SoundScript soundScript;

    // Use this for initialization
    void Start () {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController> ();
        soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent <SoundScript>();
    }

    void FixedUpdate () {
        if (rotation == false) {
            GetComponent<Rigidbody2D>().velocity = new Vector2(_speedX, _speedY);
        } else {
            GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        }
    }

	void OnTriggerEnter2D (Collider2D other) {
		// Only solid colliders count; triggers such as other detection zones pass through.
		if (other.isTrigger == false) {
			if (other.tag == "Player") {
				gameControllerScript.setCharaIsDead (true);
                soundScript.PlaySound("end_failure");
			}

			// Colliding with a missile removes the other one. A type 0 missile then destroys
			// itself as well, unless the collider is tagged Checks.
			if (other.tag == "Missiles") {
				Destroy (other.gameObject);
			}

			if (other.tag != "Checks" && _typeMissile == 0) {
				Destroy(gameObject);
			}
		}
	}

    public void SetSpeed(float speedX, float speedY) {
        _speedX = speedX;
        _speedY = speedY;
    }

    /// <summary>
    /// Maps 1 to up, 2 to right, 3 to down and 4 to left at _maxSpeed. With the default of 2, sens
    /// 4 gives (-2, 0). Any other value stores sens but leaves the speeds unchanged.
    /// </summary>
    public void SetSpeed(int sens) {
        _sens = sens;
        if (_sens == 1)
        {
            _speedX = 0;
            _speedY = _maxSpeed;
        }

        if (_sens == 4)
        {
            _speedX = -_maxSpeed;
            _speedY = 0;
        }


        if (_sens == 3)
        {
            _speedX = 0;
            _speedY = -_maxSpeed;
        }

        if (_sens == 2)
        {
            _speedX = _maxSpeed;
            _speedY = 0;
        }
    }


    public int GetSens()
    {
        return _sens;
    }
}
