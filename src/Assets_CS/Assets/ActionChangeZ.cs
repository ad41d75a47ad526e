using UnityEngine;

public class ActionChangeZ : MonoBehaviour {

	GameObject _cible;
	float _z;


	public void ChangeZ(int numCutscene, GameObject cible = null, float z =0, bool suite = false, float pause = 0){
		
		_cible = cible;
        Vector3 newPos = _cible.transform.localPosition;
        newPos.z = z;
        _cible.transform.localPosition = newPos;

		if (suite) {
			StartCoroutine (GameObject.Find ("Manager_"+numCutscene.ToString()).GetComponent<CinematicManager> ().WaitPause (pause,"changeZ"));
		}
	}

    /// <summary>
    /// The change Z class
    /// Represent the change of the depth of a game object.
    /// </summary>
	[System.Serializable]
	public class ChangeZData : ActionCinematic {

		// This is the Z of the game object
		public float _z;

		// Constructor with default values
		public ChangeZData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}

		// Launch method
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeZ>().ChangeZ(_numCutscene, _cible,_z, _suite, _pause);
			return;
		}
	}
}
