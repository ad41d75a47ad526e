using UnityEngine;

public class TryAgainScript : MonoBehaviour {

	public static TryAgainScript instance;

	// Le joueur vient de mourir : la scene est rechargee
	public bool alreadyDead;

	/// <summary>
	/// The first instance survives scene loads, so alreadyDead outlives the reload, and later
	/// copies destroy themselves.
	/// </summary>
	void Awake () {
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy (gameObject);
		}
	}
}
