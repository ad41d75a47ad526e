using UnityEngine;

public class ActionChangeVolume : MonoBehaviour {
	bool _isMusic;
	float _newVolume;
	public void ChangeVolume(int numCutscene, bool isMusic = false, float newVolume = 0, bool suite = false, float pause = 0){
		_isMusic = isMusic;
		_newVolume = newVolume;
		if (_isMusic) {
			SoundControl.control.setVolumeCinematicMusic (SoundControl.control.volumeMusic*_newVolume);
			SoundScript.instance.UpdateVolume (0.0F);
		} else {
			SoundControl.control.setVolumeCinematicFX (_newVolume);
		}

		if (suite) {
			StartCoroutine (GameObject.Find ("Manager_"+numCutscene).GetComponent<CinematicManager> ().WaitPause (pause,"changeVolume"));
		}
	}

    /// <summary>
    /// The Action Change Volume class
    /// Represent the volume change for the Music or the sound FX.
    /// </summary>
	[System.Serializable]
	public class ChangeVolumeData :ActionCinematic {

		// Is the sound affected the music's volume ?
		public bool _isMusic;

		// The new volume
		public float _newVolume;

		// Constructor with default values
		public ChangeVolumeData(int numCutscene = 0) : base (0) {
			_numCutscene = numCutscene;
		}

		// Launch method
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeVolume> ().ChangeVolume (_numCutscene,this._isMusic,_newVolume, this._suite, this._pause);
			return;
		}
	}
}
