/*
 * Destroys a cutscene target and, when the action is chained, asks the cutscene manager to wait
 * before the next action. KillData holds the target and chaining fields and forwards them to the
 * component stored under the "cinematicScripts" entry.
 */
using UnityEngine;
public class ActionKill : MonoBehaviour {

	GameObject _cible;

	public void KillObject(int numCutscene, GameObject cible =null, bool suite = false, float pause = 0) {
		_cible = cible;
		if (_cible != null) {
			// A target tagged Player is first marked as ended, and its "ceiling hang" and
			// "running" sounds are stopped before it is destroyed.
			if (_cible.tag == "Player") {
				_cible.GetComponent<CharacterControllerScript> ().setIsEnded (true);
				_cible.GetComponent<CharacterControllerScript>().stopSound("ceiling hang");
				_cible.GetComponent<CharacterControllerScript>().stopSound("running");

			}
			Object.Destroy (_cible);
		} 
		if (suite) {
			StartCoroutine (GameObject.Find ("Manager_"+numCutscene).GetComponent<CinematicManager> ().WaitPause (pause,"kill"));
		}

		
	}

    /// <summary>
    /// The Kill Class.
    /// Represent a game object than will be remove on the script during the cutscene
    /// </summary>
	[System.Serializable]
	public class KillData : ActionCinematic {
		
		public   KillData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionKill>().KillObject(_numCutscene,_cible, this._suite, this._pause);
			return;
		}
	}
}
