/*
 * Holds a stationary plant hazard that kills the character when touched. Start sorts it into one
 * of four orientation states from its z rotation. It then moves it under the matching "Rangee"
 * object if its parent is named Obstacles, and tags it "Plant" plus that state so other code can
 * find plants by orientation. Other scripts can read or override the state and reach its Animator
 * through the accessors.
 */
using UnityEngine;
using System.Collections;

public class PlantScript : MonoBehaviour {
    private GameObject character;

	private Animator anim;

    private GameObject gameController;
    private CharacterControllerScript charaScript;
    private GameController gameControllerScript;
	private SoundScript soundScript;

	private int state;
	private int rotation;

    // Use this for initialization
	void Start () {
		character = Bibliotheque.bibliotheque["character"];
		gameController = Bibliotheque.bibliotheque["gameController"];
        charaScript = character.GetComponent<CharacterControllerScript> ();
        gameControllerScript = gameController.GetComponent<GameController> ();
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent <SoundScript>();

		anim = GetComponent<Animator> ();
		// The angle is truncated to an int, so 45.7 degrees falls in state 1. Quarters centred on
		// 0, 90, 180 and 270 degrees map to states 1, 4, 3 and 2.
		rotation = (int)transform.eulerAngles.z;

		if (rotation > 315 || rotation <= 45)
		{
			state = 1;
		}
		else if (rotation > 45 && rotation <= 135)
		{
			state = 4;
		}
		else if (rotation > 135 && rotation <= 225)
		{
			state = 3;
		}
		else if (rotation > 225 && rotation <= 315)
		{
			state = 2;
		}

		if (transform.parent.name == "Obstacles") {
			// The parent is looked up by name, so a "Rangee" object for the state must exist in
			// the scene, or GameObject.Find returns null.
			transform.parent = GameObject.Find("Rangee" + state.ToString ()).transform;
		}

		transform.tag = "Plant" + state;
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Turns the Move animation off 0.2 seconds after the coroutine starts.
	/// </summary>
	IEnumerator EndAnim() {
		yield return new WaitForSeconds (0.2f);
		GetComponent<PlantScript>().getAnim().SetBool ("Move", false);
	}

	void OnTriggerEnter2D (Collider2D other) {
	    // The kill happens only for the collider with this exact name, and not once the character
	    // has ended.
	    if (other.name == "vridniX" && charaScript.getIsEnded() == false) {
            gameControllerScript.setCharaIsDead (true);
			soundScript.PlaySound ("end_failure");
	    }
	}

	public void setState (int value) {
		state = value;
	}

	public int getState () {
		return state;
	}

    public Animator getAnim() {
        return anim;
	}
}
