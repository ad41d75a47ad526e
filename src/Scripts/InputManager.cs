using UnityEngine;

public class InputManager : MonoBehaviour {

	public static InputManager instance;

	// Vrai dans la frame ou la touche est enfoncee, lu dans Input a la demande
	public bool validateKey { get { return Input.GetKeyDown(KeyCode.Return); } }
	public bool changeKey { get { return Input.GetKeyDown(KeyCode.Return); } } // entree pour changer de direction
	public bool jumpKey { get { return Input.GetKeyDown(KeyCode.Space); } }
	public bool escapeKey { get { return Input.GetKeyDown(KeyCode.Escape); } }

	void Awake () {
		instance = this;
	}

	public bool keyPressed(KeyCode key){
		return Input.GetKeyDown(key);
	}
}
