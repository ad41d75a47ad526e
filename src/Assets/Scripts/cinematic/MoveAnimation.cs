/*
 * Animation-event callbacks. On start they move the parent to this object's position, and at the
 * middle they set NumAnimScenario to -1. LateUpdate clears the started flag once the animation has
 * finished.
 */
using UnityEngine;

public class MoveAnimation : MonoBehaviour {
	private bool animation_finished;
	private bool animation_started;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void animationStarted() {
		animation_started = true;
		animation_finished = false;

		transform.parent.position = transform.position;
	}

	public void animationMiddle() {
		GetComponent<Animator> ().SetInteger ("NumAnimScenario", -1);
	}

	public void animationFinished() {
		animation_finished = true;
	}

	void LateUpdate() {
		if(animation_finished && animation_started){
			animation_started = false;
		}
	}
}
