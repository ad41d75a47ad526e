using UnityEngine;

public class MovingText : MonoBehaviour {

	// Affiche ou cache la bulle de dialogue
	public void DisplayBulle(bool value){
		// Needs a Canvas on the same object. Hiding disables only the Canvas, so the object stays
		// active.
		GetComponent<Canvas>().enabled = value;
	}
}
