using UnityEngine;

public class ActionEnableControl : MonoBehaviour {

	public void EnableControl(GameObject cible, int numCutscene, bool enable, bool suite = false, float pause = 0){
		cible.GetComponent<CharacterControllerScript> ().controlOK = enable;
		if (suite) {
			StartCoroutine (GameObject.Find("Manager_"+numCutscene.ToString()).GetComponent<CinematicManager> ().WaitPause (pause,"enable"));
		}
	}
	
    /// <summary>
    /// The Enable Control class.
    /// Represent a gameObject who have the script <CharacterControlleScript> and will be enable or desable during the cutscene
    /// </summary>
	[System.Serializable]
	public class EnableControlData : ActionCinematic {
		
		public bool _enable;


		public EnableControlData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}
		
		public override void Launch () {
			Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<ActionEnableControl> ().EnableControl (this._cible,this._numCutscene,this._enable,this._suite,this._pause);
			return;
		}
	}	
}
