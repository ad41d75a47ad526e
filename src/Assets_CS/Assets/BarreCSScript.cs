using UnityEngine;

public class BarreCSScript : MonoBehaviour {

	private static BarreCSScript instance;

	void Awake () {
		instance = this;
	}

	// Les barres de cinematique de la scene entrent
	public static void GoAppear(){
		instance.GetComponent<Animator>().SetBool("Apparition", true);
	}

	// Les barres de cinematique de la scene sortent
	public static void GoDisappear(){
		instance.GetComponent<Animator>().SetBool("Apparition", false);
	}
}
