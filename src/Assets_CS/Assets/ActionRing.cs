/*
 * Plays a ringtone and shakes the camera on the target until the player presses Return, keypad
 * Enter or jump, or until four two-second shakes have run. RingPhone resets the state and starts
 * ReShake, and Update watches for the key while pickedUp is false and compteur is under 4.
 * Whichever ends first moves the cutscene on when _suite is set.
 */
using UnityEngine;
using System.Collections;

public class ActionRing : MonoBehaviour {

	int _numCutscene;
	GameObject _cible;
	bool _suite;
	float _pause;
	/// <summary>
	/// Counts finished shakes. Setting it to 4 on pickup stops ReShake from restarting itself.
	/// </summary>
	int compteur = 0;
	bool pickedUp = false;
	// Use this for initialization
	void Start () {
		// Starts true so Update ignores input until RingPhone is called.
		pickedUp = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (!pickedUp && compteur < 4) {
			if (InputManager.instance.keyPressed (KeyCode.Return) || InputManager.instance.keyPressed (KeyCode.KeypadEnter) || InputManager.instance.jumpKey) {
				pickedUp = true;
				compteur = 4;
				Bibliotheque.bibliotheque ["soundScript"].GetComponent<SoundScript> ().StopSound ("ringtone",0.0f);
				Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<CameraShake> ().StopShake ();
				if (_suite) {
					StartCoroutine (GameObject.Find ("Manager_" + _numCutscene.ToString ()).GetComponent<CinematicManager> ().WaitPause (_pause,"Ring"));
				}
			}
		}
	}

	private void RingPhone(int numCutscene, GameObject cible, bool suite, float pause){
		pickedUp = false;
		compteur = 0;
		_numCutscene = numCutscene;
		_suite = suite;
		_pause = pause;
		Bibliotheque.bibliotheque ["soundScript"].GetComponent<SoundScript> ().PlaySound ("ringtone",-1.0f,0.0f);
		_cible = cible;
		StartCoroutine (ReShake ());



	}

	private IEnumerator ReShake(){
		Bibliotheque.bibliotheque ["cinematicScripts"].GetComponent<CameraShake> ().Shake (_cible,0.0007F,0.08F, false, 0.0f, 0, false);
		yield return new WaitForSeconds (2f);
		compteur++;
		if (compteur < 4) {
			StartCoroutine (ReShake ());
		} else {
			// After the fourth shake, the wait is requested only if nobody picked up, because
			// pickup has already made that request.
			if(!pickedUp&&_suite)
				StartCoroutine (GameObject.Find ("Manager_" + _numCutscene.ToString ()).GetComponent<CinematicManager> ().WaitPause (_pause,"default"));
		}


	}
	[System.Serializable]
	public class RingData : ActionCinematic {
		
		public RingData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionRing>().RingPhone(_numCutscene,this._cible, _suite, _pause);
			return;
		}
	}
}
