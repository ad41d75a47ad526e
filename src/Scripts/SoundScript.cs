using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundScript : MonoBehaviour {

	public static SoundScript instance;

	// Une AudioSource par son ou musique, creee au premier usage et nommee par sa cle
	public Dictionary<string, GameObject> tabMusics = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> tabSounds = new Dictionary<string, GameObject>();
	private Dictionary<AudioSource, Coroutine> fades = new Dictionary<AudioSource, Coroutine>();

	void Awake () {
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}

	private AudioSource GetSource(Dictionary<string, GameObject> tab, string key, string path){
		if(!tab.ContainsKey(key)){
			GameObject go = new GameObject(key);
			go.transform.parent = transform;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = Resources.Load<AudioClip>(path + key);
			source.loop = tab == tabMusics;
			tab.Add(key, go);
		}
		return tab[key].GetComponent<AudioSource>();
	}

	// Volume -1 : volume FX courant
	public void PlaySound(string key, float volume = -1, float fadeTime = 0){
		if(volume == -1){
			volume = SoundControl.control.GetVolumeFX();
		}
		Play(GetSource(tabSounds, key, "Sounds/"), volume, fadeTime, 0);
	}

	public void StopSound(string key, float fadeTime = 0){
		StartFade(GetSource(tabSounds, key, "Sounds/"), 0, fadeTime, true);
	}

	// Prepare la musique (clip donne, ou charge par son nom si null) et la lance si play
	public void LoadMusic(string name, bool play, AudioClip clip){
		AudioSource source = GetSource(tabMusics, name, "Musics/");
		if(clip != null){
			source.clip = clip;
		}
		if(play){
			LaunchMusic(name, 0);
		}
	}

	public void LaunchMusic(string name, float fadeTime, float startTime = 0){
		Play(GetSource(tabMusics, name, "Musics/"), SoundControl.control.GetVolumeMusic(), fadeTime, startTime);
	}

	public void stopMusic(string name, float fadeTime = 0){
		StartFade(GetSource(tabMusics, name, "Musics/"), 0, fadeTime, true);
	}

	public bool GetIsPlaying(string name){
		return GetSource(tabMusics, name, "Musics/").isPlaying;
	}

	// Les musiques en cours passent au volume de la cinematique
	public void UpdateVolume(float fadeTime){
		foreach(GameObject music in tabMusics.Values){
			if(music.GetComponent<AudioSource>().isPlaying){
				StartFade(music.GetComponent<AudioSource>(), SoundControl.control.GetVolumeMusic(), fadeTime, false);
			}
		}
	}

	// Lance la source si elle ne joue pas deja, puis monte au volume voulu en fadeTime secondes
	private void Play(AudioSource source, float volume, float fadeTime, float startTime){
		if(!source.isPlaying){
			source.volume = 0;
			source.time = startTime;
			source.Play();
		}
		StartFade(source, volume, fadeTime, false);
	}

	// Un seul fondu a la fois par source
	private void StartFade(AudioSource source, float volume, float fadeTime, bool stop){
		if(fades.ContainsKey(source)){
			StopCoroutine(fades[source]);
		}
		fades[source] = StartCoroutine(Fade(source, volume, fadeTime, stop));
	}

	private IEnumerator Fade(AudioSource source, float volume, float fadeTime, bool stop){
		float volumeStart = source.volume;
		for(float t = 0 ; t < fadeTime ; t += Time.unscaledDeltaTime){
			source.volume = Mathf.Lerp(volumeStart, volume, t / fadeTime);
			yield return null;
		}
		source.volume = volume;
		if(stop){
			source.Stop();
		}
	}
}
