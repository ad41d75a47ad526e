using UnityEngine;

public class ActionBarreCS : MonoBehaviour {

	public void ApparitionBarre(int numCutscene =0, bool apparition = false, bool suite = false, float pause = 0 )
	{ 
		if (apparition) {
			BarreCSScript.GoAppear ();
		} else {
			BarreCSScript.GoDisappear ();
		}

		if (suite) {
			StartCoroutine (GameObject.Find ("Manager_" + numCutscene).GetComponent<CinematicManager> ().WaitPause (pause, "actionBarre"));
		}
	}

    // Update is called once per frame
    void Update () {
	
	}

	/// <summary>
	/// The Action Barre class
	/// Represent the appearance of the cutscene's bar. 
	/// </summary>
	[System.Serializable]
	public class ActionBarreCSData : ActionCinematic {

		public bool _apparition;

		public ActionBarreCSData (int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}

		public override void Launch () {
			Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<ActionBarreCS> ().ApparitionBarre (_numCutscene, _apparition, _suite, _pause);
			return;
		}
	}

}
