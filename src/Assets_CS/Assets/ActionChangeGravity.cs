using UnityEngine;

public class ActionChangeGravity : MonoBehaviour {

	GameObject _cible;

	float _gravity;
	
	public void ChangeGravity(int numCutscene , GameObject cible = null, float gravity =0, bool suite = false,float pause = 0){
		cible.GetComponent<Rigidbody2D> ().gravityScale = gravity;
		if (suite) {
			StartCoroutine (GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause(pause,"changegravity"));
		}
	}

    /// <summary>
    /// The gravity change class
    /// Represent the gravity change of a game object.
    /// </summary>
	[System.Serializable]
	public class ChangeGravityData : ActionCinematic {

		// contains the final gravity of the specified game object
		public float _gravity;

		// Constructor with default values
		public ChangeGravityData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}

		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeGravity>().ChangeGravity(_numCutscene, this._cible,this._gravity, this._suite, this._pause);
			return;
		}
	}
}
