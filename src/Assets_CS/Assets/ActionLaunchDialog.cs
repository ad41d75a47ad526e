using UnityEngine;

public class ActionLaunchDialog : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		
	}

	private void LaunchDialog (string nameCutscene, bool suite = false){
		GameObject.Find ("Dialog_"+nameCutscene).GetComponent<DialogManager> ().SetDisplay(true); 
		GameObject.Find ("Dialog_"+nameCutscene).GetComponent<DialogManager> ().setDialogCutscene (true);
	}

    /// <summary>
    /// The Launch Dialog Action class
    /// Represent the start of a dialogue
    /// In the dialogue editor, you can specify characters, the mode and the text language.
    /// in the Ciemtastsudio prefab is the following script sequences : Manager_num > Dialog_numCutscene,
    /// with numCutscene the number of the cutscene.
    /// </summary>
    [System.Serializable]
	public class LaunchDialogData : ActionCinematic {

		public string _nameCutsceneDialogue;

		public LaunchDialogData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}

		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionLaunchDialog>().LaunchDialog(_nameCutsceneDialogue, _suite);
			return;
		}
	}
}
