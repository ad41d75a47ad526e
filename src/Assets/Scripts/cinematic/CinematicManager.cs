/*
 * Drives one cutscene as a sequence of action groups. Start fetches every action from the
 * ActionManager on the object named Actions_ plus numCutscene and buckets them by _ordre,
 * untriggered ones into grpAction and triggered ones into grpOtherActions. A start script calls
 * SetGo to launch group 0; each later group launches once an action's WaitPause coroutine sets
 * lastActionEnded.
 */
using UnityEngine;
using System.Collections;

public class CinematicManager : MonoBehaviour {

	ArrayList[] grpAction;

	public ArrayList[] grpOtherActions;

	bool lastActionEnded;
	ActionManager actionManager;

    bool go;
    public int numCutscene;
    /// <summary>
    /// Index of the group last launched; -1 means none yet, so the first SetGo launches group 0.
    /// </summary>
    int cpt = -1;
    public int cpt2 = -1;

	// Use this for initialization
	void Start () {

		int maxOrdre = 0;
		int maxOrdre2 = 0;

		actionManager = GameObject.Find("Actions_"+numCutscene.ToString()).GetComponent<ActionManager>();

		for(int i=0;i<actionManager.getListAllActions().Count;i++){
			if(!(actionManager.getListAllActions()[i] as ActionCinematic)._trigger){
			if((actionManager.getListAllActions()[i] as ActionCinematic)._ordre > maxOrdre){
				maxOrdre = (actionManager.getListAllActions()[i] as ActionCinematic)._ordre;
			}
			}else{
				if((actionManager.getListAllActions()[i] as ActionCinematic)._ordre > maxOrdre2){
					maxOrdre2 = (actionManager.getListAllActions()[i] as ActionCinematic)._ordre;
				}
			}
		}

		// Example: untriggered orders 0, 0 and 2 give maxOrdre 2 and three groups, with group 1
		// empty; an action with a negative _ordre lands in no group.
		grpAction = new ArrayList[maxOrdre+1];

		for(int j=0;j<maxOrdre+1;j++){
			grpAction[j] = new ArrayList();

			for(int k=0;k<actionManager.getListAllActions().Count;k++){
				if(!(actionManager.getListAllActions()[k] as ActionCinematic)._trigger)
				if((actionManager.getListAllActions()[k] as ActionCinematic)._ordre == j){
					grpAction[j].Add(actionManager.getListAllActions()[k]);
				}
			}

		}

		grpOtherActions = new ArrayList[maxOrdre2+1];

		for(int j=0;j<grpOtherActions.Length;j++){
			grpOtherActions[j] = new ArrayList();
			
			for(int k=0;k<actionManager.getListAllActions().Count;k++){
				if((actionManager.getListAllActions()[k] as ActionCinematic)._trigger)
				if((actionManager.getListAllActions()[k] as ActionCinematic)._ordre == j){
					grpOtherActions[j].Add(actionManager.getListAllActions()[k]);
				}
			}

			
		}
	}

	void Update () {

        if (go)
        {
            go = false;
            cpt++;
            foreach (ActionCinematic ac in grpAction[cpt])
                ac.Launch();
        }

        // Each true signal advances one group, so every action in a group that has _suite set
        // moves the sequence on; the bound check stops after the last group.
        if (lastActionEnded && cpt + 1 < grpAction.Length){
			lastActionEnded = false;
			cpt++;
			foreach(ActionCinematic ac in grpAction[cpt])
				ac.Launch();
		}
	}

	public void SetLastActionEnded(bool value, string name = "default"){
		lastActionEnded = value;
	}

	public IEnumerator WaitPause(float pause, string name = "default"){

		yield return new WaitForSeconds(pause);

		SetLastActionEnded(true,name);
	}

    public void SetGo()
    {
        go = true;
    }
}
