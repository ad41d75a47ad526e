/*
 * Holds a spawn point's orientation state and plays its activation animation for a fixed time.
 */
using UnityEngine;
using System.Collections;

public class Spawner : MonoBehaviour {
    public int state;
    public int typeFoe;
    Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator> ();

	}
	
    /// <summary>
    /// Must be run with StartCoroutine; Active stays on for 0.75 seconds.
    /// </summary>
    public IEnumerator launchSpawn() {
        anim.SetBool("Active", true);
        yield return new WaitForSeconds(0.75f);
        anim.SetBool("Active", false);
    }


    /// <summary>
    /// Cycles 1, 2, 3, 4, back to 1; an unset 0 advances to 1.
    /// </summary>
    public void ChangeState () {
        state++;
        if (state > 4) {
            state = 1;
        }
    }
}
