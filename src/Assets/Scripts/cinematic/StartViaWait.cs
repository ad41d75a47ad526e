/*
 * Starts the cutscene timeWait seconds after this object starts, skipped only when once is set and
 * TryAgainScript reports alreadyDead.
 */
using UnityEngine;
using System.Collections;

public class StartViaWait : MonoBehaviour {

    public GameObject _manager;
    public float timeWait;
    public bool once;

	void Start () {
        if(!TryAgainScript.instance.alreadyDead || !once)
        StartCoroutine(WaitGo());
	}

    IEnumerator WaitGo(){
        yield return new WaitForSeconds(timeWait);
        _manager.GetComponent<CinematicManager>().SetGo();
    }
	
}
