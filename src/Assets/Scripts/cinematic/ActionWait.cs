/*
 * Adds a timed pause to a cutscene: WaitData.Launch reaches the ActionWait on the shared cinematic
 * scripts object, whose coroutine waits time seconds and then, when suite is set, starts the
 * cutscene manager's WaitPause, so 2 s plus a 0.5 s pause gives 2.5 s before the next group
 * starts.
 */
using UnityEngine;
using System.Collections;

public class ActionWait : MonoBehaviour {

	[System.Serializable]
	public class WaitData : ActionCinematic{

		public float _time;
		
		public WaitData(int numCutscene = 0) : base(0){
			_numCutscene = numCutscene;
		}

		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionWait>().WaitTime(_numCutscene,
			                                                                  _time,_suite,_pause,_info);
		}
		
	}

	public void WaitTime(int numCutscene, float time, bool suite = false, float pause = 0, string resume = ""){
		StartCoroutine(Wait(time,resume,numCutscene,suite,pause));
	}

	//temps d'attente
	IEnumerator Wait(float time, string resume, int numCutscene, bool suite, float pause){

		yield return new WaitForSeconds(time);

		if(suite)
		StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause(pause,"wait"+time+" "+resume));

	}


}
