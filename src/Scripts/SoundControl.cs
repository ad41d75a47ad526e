/*
 * Keeps one SoundControl alive across scene loads, with later copies destroying themselves. It
 * combines the player's volumes with factors that cutscenes impose: music gives the cutscene
 * volume, and FX gives volumeFX scaled by the cutscene factor.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour {

	public static SoundControl control;

	// Reglages du joueur
	public float volumeFX;
	public float volumeMusic;

	public string nameMusicChambre = string.Empty;

	// Volumes imposes par les cinematiques
	private float volumeCinematicMusic;
	private float volumeCinematicFX;

	void Awake () {
		if (control == null) {
			DontDestroyOnLoad (gameObject);
			control = this;
		} else if (control != this) {
			Destroy (gameObject);
		}
		volumeCinematicMusic = volumeMusic;
		volumeCinematicFX = 1;
	}

	public void setVolumeCinematicMusic(float volume){
		volumeCinematicMusic = volume;
	}

	public void setVolumeCinematicFX(float factor){
		volumeCinematicFX = factor;
	}

	// Volume des musiques
	public float GetVolumeMusic(){
		return volumeCinematicMusic;
	}

	// Volume des sons
	public float GetVolumeFX(){
		// With volumeFX at 1 and a cutscene factor of 0.5, this gives 0.5.
		return volumeFX * volumeCinematicFX;
	}
}
