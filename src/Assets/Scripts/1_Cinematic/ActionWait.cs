using UnityEngine;
using System.Collections;

public class ActionWait : MonoBehaviour {

	int _numCutscene;

	bool _suite;
	float _pause;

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
		_numCutscene = numCutscene;
		
		_suite = suite;
		_pause = pause;

		StartCoroutine(Wait(time,resume));
	}

	//temps d'attente
	IEnumerator Wait(float time, string resume){

		yield return new WaitForSeconds(time);

		if(_suite)
		StartCoroutine(GameObject.Find("Manager_"+_numCutscene).GetComponent<CinematicManager>().WaitPause(_pause,"wait"+time+" "+resume));

	}


}
