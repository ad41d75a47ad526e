/*
 * Player contact with this trigger marks the character dead through the game controller and calls
 * Dead on the parent MegamolonScript.
 */
using UnityEngine;

public class BodyF1Script : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player") {
			Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
			GetComponentInParent<MegamolonScript>().Dead();
		}
	}

	void OnTriggerStay2D(Collider2D other){
		if (other.tag == "Player") {
			// While the player stays inside, the kill happens only if the parent's below is true
			// and belowCeiling is false.
			if (GetComponentInParent<MegamolonScript>().below && !GetComponentInParent<MegamolonScript>().belowCeiling) {
				Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
				GetComponentInParent<MegamolonScript>().Dead();
			}
		}
	}
}
