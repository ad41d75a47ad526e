/*
 * Plays or stops a keyed sound through the shared sound script as a cutscene step, then optionally
 * asks the cutscene manager to advance after the pause.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

	string _keySound;
	float _volume;

	[System.Serializable]
	public class PlaySoundData : ActionCinematic{

		public string _keySound;
		public float _volume;
		public float _fadeTime;		
		
		public PlaySoundData(int numCutscene = 0) : base(0){
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<PlaySound>().PlayIt(_numCutscene,_keySound,_volume,_fadeTime,_suite,_pause);
		}
		
	}

	void PlayIt(int numCutscene, string keySound, float volume = -1, float fadeTime = 0,
	            bool suite = false, float pause = 0){

		_keySound = keySound;

		// A volume of 0 stops the sound; any other value is scaled by the global effects volume,
		// so 0.5 with volumeFX 0.8 plays at 0.4.
		if(volume != 0){
			_volume = SoundControl.control.volumeFX * volume;
			Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>().PlaySound(_keySound,_volume,fadeTime);
		}else{
			Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>().StopSound(_keySound,fadeTime);
		}

		if(suite)
		StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause(pause,"playsound"));

	}

}
