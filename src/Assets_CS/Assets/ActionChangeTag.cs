using UnityEngine;
/// <summary>
/// The action change tag class. 
/// </summary>
public class ActionChangeTag : MonoBehaviour {
	
	private void ChangingTag(GameObject cible, int numCutscene, string newTag, bool suite = false, float pause = 0){
		cible.tag = newTag;
		if (suite) {
			StartCoroutine (GameObject.Find("Manager_"+numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause,"change tag"));
		}
	}

    /// <summary>
    /// The Action Change Tag class
    /// Represent the tag change for the specified game object, '_cible'.
    /// </summary>
	[System.Serializable]
	public class ActionChangeTagData : ActionCinematic {

		public string _newTag;

        public ActionChangeTagData(int numCutscene = 0) : base(0) {
			_numCutscene = numCutscene;
		}

		public override void Launch(){
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeTag>().ChangingTag(this._cible, _numCutscene, _newTag, _suite, _pause);
			return;
		}
	}
}
