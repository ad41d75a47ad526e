using UnityEngine;
using System.Collections;

public class ActionChangeMusic : MonoBehaviour {

	int _numCutscene;
	string _oldMusic;
	string _newMusic;
	bool _suite;
	bool _filterRadio;
	float _pause;
	float _fadeTime;
	float _startTime;

	public void ChangeMusic(int numCutscene, string oldMusic ="", string newMusic = "", bool filterRadio =false, float fadeTime =0, float startTime =0, bool suite = false, float pause = 0) {
		_numCutscene = numCutscene;
		_oldMusic = oldMusic;
		_newMusic = newMusic;
		_suite = suite;
		_pause = pause;
		_fadeTime = fadeTime;
		_filterRadio = filterRadio;
		_startTime = startTime;

		if (oldMusic != string.Empty) {
			SoundScript.instance.stopMusic (_oldMusic, _fadeTime);
		}

		if (newMusic != string.Empty) {
			if (_filterRadio) {
				SoundScript.instance.LaunchMusic (_newMusic, _fadeTime, SoundScript.instance.tabMusics [_oldMusic].GetComponent<AudioSource>().time);
			} else {
				SoundScript.instance.LaunchMusic (_newMusic, _fadeTime,_startTime );
			}
		}
		StartCoroutine (WaitFade ());

	}
	IEnumerator WaitFade() {
		yield return new WaitForSeconds (_fadeTime);

		if (_suite) {
			StartCoroutine (GameObject.Find ("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager> ().WaitPause (_pause,"changemusic"));
		}
	}

    /// <summary>
    /// The Action Change Music class
    /// Represent the music change
    /// </summary>
	[System.Serializable]
	public class ChangeMusicData : ActionCinematic {
		
		// The name of the music than the soundscript will try to stop
		public string _oldMusic;

		// the name of the music than the soundscript will try to launch
		public string _newMusic;

		// the duration of the musical change
		public float _fadeTime;

		// the starting time of the new music if the filter radio is desabled
		public float _startTime;

		public bool _filterRadio;

		// Constructor with default values
		public ChangeMusicData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}

		// Launch method
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeMusic>().ChangeMusic(_numCutscene,_oldMusic,_newMusic,_filterRadio, _fadeTime, _startTime, _suite, _pause);
			return;
		}
	}


}
