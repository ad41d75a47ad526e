using UnityEngine;

public class ActionActivateObject : MonoBehaviour {
	GameObject _cible;

	bool _activate;

	/// <summary>
	/// Trigger a script to activate or desactivate a game object in a cutscene.
	/// </summary>
	/// <param name="numCutscene">The number of the cutscene contain this action.</param>
	/// <param name="cible">The target.</param>
	/// <param name="activate">Enable if the target.</param>
	/// <param name="suite">Check if the next action will be executed after this one.</param>
	/// <param name="pause">Delay before the next action</param>
	public void ActivateObject(int numCutscene, GameObject cible =null, bool activate =false, bool suite =false, float pause = 0) {
		cible.SetActive (activate);
		if (suite) {
			StartCoroutine (GameObject.Find ("Manager_"+numCutscene).GetComponent<CinematicManager> ().WaitPause (pause, "activate"));
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The Activate Object class.
    /// Represent a gameObject, may be deactivate the start of the cutscene or activate during the cutscene.
    /// </summary>
	[System.Serializable]
	public class ActionActivateObjectData : ActionCinematic {

		public bool _activate;

		public ActionActivateObjectData (int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}

		public override void Launch () {
			Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<ActionActivateObject> ().ActivateObject (_numCutscene, this._cible, this._activate, this._suite, this._pause);
			return;
		}
	}
}
