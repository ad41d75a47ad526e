/*
 * Starts the cutscene the first time the _cible object enters this 2D trigger; dejaFait blocks
 * every later entry.
 */
using UnityEngine;

public class StartViaTrigger : MonoBehaviour {

	public GameObject _manager;
	public GameObject _cible;
	private bool dejaFait = false;

	private void OnTriggerEnter2D(Collider2D other)
	{

		if(other.gameObject == _cible && !dejaFait){
			_manager.GetComponent<CinematicManager>().SetGo();
			dejaFait = true;
		}

	}
}
