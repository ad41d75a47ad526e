/*
 * Slides _cible in or out over several frames as a cutscene step. Move records the start local
 * position and sets one of two flags; Update then steps the object each frame and, on arrival,
 * optionally asks the cutscene manager to advance after the pause. _adjust marks the reverse
 * second phase of each slide: an overshoot and settle going in, a small lift then a drop going
 * out. The Animator used is on the last Transform returned by GetComponentsInChildren.
 */
using UnityEngine;

public class MoveVennTel : MonoBehaviour {

	int _numCutscene;

	public GameObject _cible;
	bool _moveIn;
	bool _moveOut;

	bool _suite;
	bool _adjust;
	float _pause;

	Vector3 startPos;

	bool _test = true;

	void Start(){
		_moveIn = false;
		_moveOut = false;
		_adjust = false;
	}

	// Update is called once per frame
	void Update () {

		if(_moveIn){
			_cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression",0);
			// Moving in: 0.35 up per frame, so from offset 0 eight steps reach 2.8, then 0.05 down
			// per frame until the offset is no longer above 2.4, and the following frame finishes.
			if(_cible.transform.localPosition.y - startPos.y < 2.5f && !_adjust){
				_cible.transform.Translate(new Vector3(0,0.35f,0));
			}else if(_cible.transform.localPosition.y - startPos.y > 2.4f){
				_adjust = true;
				_cible.transform.Translate(new Vector3(0,-0.05f,0));
			}else if(_adjust){
				_adjust = false;
				_moveIn = false;

				if(_suite)
				StartCoroutine(GameObject.Find("Manager_"+_numCutscene).GetComponent<CinematicManager>().WaitPause(_pause));
			}
		}
		if(_moveOut){
			_cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression",2);
			// Moving out: 0.05 up per frame until the offset reaches 0.2, then 0.35 down per frame
			// until it is at or below -2.5, and the following frame finishes and disables the
			// Animator.
			if(_cible.transform.localPosition.y - startPos.y < 0.2f && !_adjust){
				_cible.transform.Translate(new Vector3(0,0.05f,0));
			}else if(_cible.transform.localPosition.y - startPos.y > -2.5f){
				_adjust = true;
				_cible.transform.Translate(new Vector3(0,-0.35f,0));
			}else if(_adjust){
				_adjust = false;
				_cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().enabled = false;
				_moveOut = false;
				
				if(_suite)
				StartCoroutine(GameObject.Find("Manager_"+_numCutscene).GetComponent<CinematicManager>().WaitPause(_pause));
			}
		}
	}

	[System.Serializable]
	public class MoveVennData : ActionCinematic{

		public bool _comeIn;
		
		public MoveVennData(int numCutscene = 0) : base(0){
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveVennTel>().Move(_numCutscene,_comeIn,_suite,_pause);
		}
		
	}

	public void Move(int numCutscene, bool apparition = true, bool suite = false, float pause = 0){

		_numCutscene = numCutscene;
		_suite = suite;
		_pause = pause;

		if(apparition)
			_cible.gameObject.SetActive(true);

		_moveIn = apparition;
		_moveOut = !apparition;

		startPos = _cible.transform.localPosition;

		_cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().enabled = true;
		if(_moveIn){
			_cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression",1);
		}else{
			_cible.GetComponentsInChildren<Transform>()[_cible.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression",2);
		}

	}
}
