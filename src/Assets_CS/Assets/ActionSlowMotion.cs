/*
 * Sets Unity's global time scale, so 0.5 runs the game at half speed, and can ask the cutscene
 * manager to wait before the next action.
 */
using UnityEngine;

public class ActionSlowMotion : MonoBehaviour {
	public void SlowMotion (float timeSlow, bool suite = false, float pause = 0, int numCutscene = 0){
		// The scale stays in force after this action ends.
		Time.timeScale = timeSlow;
		if (suite) {
			StartCoroutine (GameObject.Find ("Manager_"+numCutscene).GetComponent<CinematicManager> ().WaitPause (pause,"slow"));
		}
	}
	
	[System.Serializable]
	public class ActionSlowMotionData : ActionCinematic {
		
		public float _timeSlow;


		public ActionSlowMotionData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionSlowMotion> ().SlowMotion (_timeSlow, _suite, _pause,_numCutscene);


			
			return;
		}
		
	}
}
