/*
 * Pushes a target's Rigidbody2D toward a point as a cutscene step, adding a per-axis scaled force
 * and a torque once, then, when suite is set, asking the cutscene manager to advance after the
 * pause without waiting for the motion to end.
 */
using UnityEngine;

public class MovePhysical : MonoBehaviour {

	GameObject _cible;
	Vector2 _target;
	float _forceX;
	float _forceY;
	float _rotation;

	bool _suite;

	[System.Serializable]
	public class MovePhysicalData : ActionCinematic{

		public float _forceX;
		public float _forceY;
		public float _rotation;
		public Vector2 _target;

		public MovePhysicalData(int numCutscene = 0) : base(0){
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MovePhysical>().MovePhysic(_numCutscene,_cible,_target,
			                                                                       _forceX,_forceY,_rotation,_suite,_pause);
		}
	}

	void Start () {
	}
	

	void Update () {
		
	}

	public void MovePhysic(int numCutscene, GameObject cible, Vector2 target, float forceX, float forceY, float rotation,
	                       bool suite = false, float pause = 0){

		_cible = cible;
		_suite = suite;


		// The force is the offset to the target scaled per axis: target (4,0) from (1,2) with
		// forceX 10 and forceY 5 gives a force of (30,-10).
		Vector2 movement = new Vector2(target.x - _cible.transform.position.x,target.y - _cible.transform.position.y);
		_cible.GetComponent<Rigidbody2D>().AddForce(new Vector2(movement.x * forceX,movement.y * forceY));
		_cible.GetComponent<Rigidbody2D>().AddTorque(rotation);

		if(suite)
		StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause(pause,"movephysic"));
	}

}
