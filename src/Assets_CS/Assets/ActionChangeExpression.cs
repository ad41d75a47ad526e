using UnityEngine;

public class ActionChangeExpression : MonoBehaviour {
	GameObject _cible;

	int _numExp;

	public void ChangeExpression(int numCutscene, GameObject cible, int numExp, bool suite = false,float pause = 0){
		_cible = cible;
		_numExp = numExp;
		cible.GetComponentsInChildren<Transform> () [cible.GetComponentsInChildren<Transform> ().Length - 1].GetComponent<Animator>().SetInteger ("Expression", numExp);
		if (numExp == 0) {
			cible.GetComponentsInChildren<Transform> () [1].gameObject.GetComponent<Animator>().SetBool("IsDialog",false);

		} else {
			cible.GetComponentsInChildren<Transform> () [1].gameObject.GetComponent<Animator>().SetBool("IsDialog",true);
		}

		if (suite) {
			StartCoroutine(GameObject.Find ("Manager_"+numCutscene.ToString()).GetComponent<CinematicManager> ().WaitPause (pause,"Change Expression"));
		}
	}

    /// <summary>
    /// The Action Change Expression class
    /// Represent a expression change of a character.
    /// </summary>
	[System.Serializable]
	public class ActionChangeExpressionData : ActionCinematic {


		public int _numExp;

        /// <summary>
        /// Construct the Action Change Expression with default info.
        /// Call the construct of the mother class : ActionCinematic.
        /// </summary>
        /// <param name="numCutscene"> Number of the cutscene.</param>
		public ActionChangeExpressionData(int numCutscene = 0) : base(0) {
			_numCutscene = numCutscene;
		}

        /// <summary>
        /// Launch the Action Change Expression and apply the xpression change for _cible.
        /// </summary>
		public override void Launch(){
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeExpression>().ChangeExpression(_numCutscene, this._cible, _numExp, _suite,_pause);
			return;
		}
	}

}
