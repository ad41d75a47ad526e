/*
 * When the player's trigger collider enters, sends it down and left at a fixed speed, with gravity
 * turned off.
 */
using UnityEngine;

public class Fallstraight : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Player" && other.isTrigger) {
			other.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2 (-2f, -7f);
			other.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
		}
	}
}
