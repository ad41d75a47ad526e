using UnityEngine;

public class ChangingTag : MonoBehaviour {

    public GameObject _cible;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (SwitchController.interrupteurs.ContainsKey("changeTag") && (SwitchController.interrupteurs["changeTag"]))
        {

            GameObject.Find("vridniX").tag = "Player";

            // On désactive l'interrupteur
            SwitchController.TurnSwitch("changeTag", false);
        }

        if (SwitchController.interrupteurs.ContainsKey("changeTag2") && (SwitchController.interrupteurs["changeTag2"]))
        {
            _cible.tag = "Zone_Exit";

            // On désactive l'interrupteur
            SwitchController.TurnSwitch("changeTag2", false);
        }


    }
}
