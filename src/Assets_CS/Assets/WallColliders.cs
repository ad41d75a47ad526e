/*
 * Tracks trigger contact with objects tagged Moving or Caisse and with objects tagged Walls, and
 * exposes each contact as a flag.
 */
using UnityEngine;

public class WallColliders : MonoBehaviour {

	bool isColliding = false;
	bool isWalling = false;
	bool CollideHorizontal = false;
	bool CollideVertical = false;

	// Use this for initialization
	void Start () {
	
	}
	
    void OnTriggerEnter2D(Collider2D other) {
        if (other.tag == "Moving" || other.tag == "Caisse") {
            isColliding = true;
        }
        if (other.tag == "Walls") { isWalling = true; }
    }

    void OnTriggerStay2D(Collider2D other) {
    }

    /// <summary>
    /// Any exit clears the flag even if another object with the same tag is still inside, since
    /// contacts are not counted.
    /// </summary>
    void OnTriggerExit2D(Collider2D other) {
        if (other.tag == "Moving" || other.tag == "Caisse") {
            isColliding = false;
        }
        if (other.tag == "Walls") { isWalling = false; }
    }

    public bool GetIsColliding()
    {
        return isColliding;
        
    }

    public bool GetIsWalling()
    {
        return isWalling;
    }

}
