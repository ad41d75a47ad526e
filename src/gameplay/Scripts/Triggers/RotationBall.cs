/*
 * A pickup that the player touches to start a world rotation. When the rotation controller is
 * idle, it spawns an effect under its grandparent, destroys that effect after two seconds, starts
 * the controller's Rotation coroutine with sens and hides its own renderers.
 */
using UnityEngine;
using System.Collections;

public class RotationBall : MonoBehaviour {

	public int sens, rotation;
	private GameObject rotationController;
	private GameObject prefabExplode;
	
	// Use this for initialization
	void Start () {
		rotationController= Bibliotheque.bibliotheque["rotationController"];
		prefabExplode = Resources.Load("Prefabs/FX/sphereRot_ramassage") as GameObject;
	}
	
	void OnTriggerEnter2D(Collider2D other){

		// Checking GetRotate keeps a second rotation from starting while one is running.
		if (other.tag == "Player"&&rotationController.GetComponent<RotationController> ().GetRotate()==false){
			other.GetComponent<Rigidbody2D> ().interpolation = RigidbodyInterpolation2D.None;
			GameObject newExplode = Instantiate (prefabExplode, new Vector3(transform.position.x,transform.position.y,0), transform.rotation) as GameObject;
			newExplode.transform.parent = transform.parent.parent;
			StartCoroutine(DestroyFX(newExplode,2));
			StartCoroutine(rotationController.GetComponent<RotationController> ().Rotation (sens));
			// Activate only switches renderers off and does not touch the collider, so touches
			// after the rotation ends run this again.
			Activate (false);
		}
	}

	IEnumerator DestroyFX(GameObject fx, float time)
	{
		yield return new WaitForSeconds(time);
		Destroy(fx);
	}
	
	public void Activate(bool value)
	{
		// GetComponentsInChildren also returns this object's own transform, so its renderer is set
		// here as well as below.
		foreach (Transform child in GetComponentsInChildren<Transform>())
		{
			if ((child.GetComponent<Renderer> ()!=null)) {
				child.GetComponent<Renderer> ().enabled=value ;
			}
		}
		GetComponent<Renderer>().enabled=value;
	}
}
