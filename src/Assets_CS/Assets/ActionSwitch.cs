/*
 * Adds, turns or removes a named switch in SwitchController's shared table during a cutscene. An
 * integer type chooses which, and the action can then wait before the next one.
 */
using UnityEngine;

public class ActionSwitch : MonoBehaviour {

	public void LaunchActionSwitch (int numCutscene, int type=0, string key = "", bool value = false, bool suite = false, float pause = 0){
		// Type 0 adds the key only if it is absent, so an existing value is kept. Type 1 sets it
		// to value, and type 2 removes it only if present. Any other type changes nothing.
		switch(type){
		case 0 :
			if (!SwitchController.interrupteurs.ContainsKey (key)) {
				SwitchController.AddSwitch (key, value);
			} 
			break;
		case 1 : 
			SwitchController.TurnSwitch(key,value);
			break;
		case 2 :
			if (SwitchController.interrupteurs.ContainsKey (key)) {
				SwitchController.RemoveSwitch (key);
			} 
			break;
		}
		if (suite) {
			StartCoroutine(GameObject.Find ("Manager_"+numCutscene).GetComponent<CinematicManager> ().WaitPause (pause,"switch"));
		}
	}


	[System.Serializable]
	public class ActionSwitchData : ActionCinematic {

		public int _typeSwitch;
		public string _key;
		public bool _activate;
		
		public ActionSwitchData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionSwitch>().LaunchActionSwitch(_numCutscene,_typeSwitch,_key, _activate, _suite,_pause);
			return;
		}
	}
}
