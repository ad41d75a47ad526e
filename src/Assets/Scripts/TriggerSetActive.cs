using UnityEngine;

public class TriggerSetActive : MonoBehaviour
{

    public GameObject cible;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(SwitchController.interrupteurs.ContainsKey("hideBouche") && cible != null){
            cible.GetComponent<Renderer>().enabled = !SwitchController.interrupteurs["hideBouche"];
        }
    }
}
