/*
 * Sets the NumAnimScenario integer on a target's Animator as a cutscene step; with oneShot the
 * value is put back to -1 after 0.1 s, and with suite the cutscene manager advances after the
 * pause.
 */
using UnityEngine;
using System.Collections;

public class ChangeAnimation : MonoBehaviour {

	GameObject _cible;

	int _numAnim;


	Animator anim;

	bool _oneShot;

	[System.Serializable]
	public class ChangeAnimationData : ActionCinematic{

		public int _numAnim;
		public bool _oneShot;
		
		public ChangeAnimationData(int numCutscene = 0) : base(0){
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeAnimation>().ChangeAnim(_numCutscene,
			                                                                  _numAnim,_cible,_oneShot,_suite,_pause);
		}
		
	}

	public void ChangeAnim(int numCutscene, int numAnim, GameObject cible = null, bool oneShot = false, bool suite = false, float pause = 0){
		_cible = cible;

		anim = _cible.GetComponent<Animator>();

		_oneShot = oneShot;
		anim.SetInteger("NumAnimScenario",numAnim);

		if(_oneShot)
			StartCoroutine(ResetNumAnim(anim));

		if(suite)
		StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause(pause,"changeanimation_"+_cible.name));
	}

	/// <summary>
	/// Takes the Animator as an argument, so a later ChangeAnim on another target, which overwrites
	/// the anim field, does not change which Animator gets reset.
	/// </summary>
	IEnumerator ResetNumAnim(Animator lanim){

		yield return new WaitForSeconds(0.1f);

		lanim.SetInteger("NumAnimScenario",-1);
	}
}
