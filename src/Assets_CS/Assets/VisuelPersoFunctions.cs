/*
 * Relays calls made on a character's visual child to the sound script or to
 * CharacterControllerScript on its parent.
 */
using UnityEngine;

public class VisuelPersoFunctions : MonoBehaviour {
	
	public void playSound (string value) {
		SoundScript.instance.PlaySound(value,-1.0f,0.0f);
	}

	public void stopSound (string value) {
		SoundScript.instance.StopSound(value,0.0f);
	}

	public void setBouche (int value) {
		transform.parent.GetComponent<CharacterControllerScript> ().setBouche (value);
	}

	public void DialogueDos (int value) {
		transform.parent.GetComponent<CharacterControllerScript> ().DialogueDos (value);
	}

	public void NextAction(int numCutscene) {
		transform.parent.GetComponent<CharacterControllerScript> ().NextAction (numCutscene);
	}
	public void SetExpression (int value){
		// When the parent has LaunchAnimTrog, the expression goes through it. Otherwise the
		// integer is set directly on this object's Animator "Expression" parameter.
		if (transform.parent.GetComponent<LaunchAnimTrog>() != null) {
			transform.parent.GetComponent<LaunchAnimTrog> ().ChangeExpression (value);
		} else {
			GetComponent<Animator> ().SetInteger ("Expression", value);
		}
	}
}
