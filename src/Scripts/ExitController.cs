/*
 * Handles objects that enter an exit trigger. When the player first enters a Zone_Exit, the game
 * controller is told the exit was touched, whether it is a fake exit and, in the chambre scene,
 * that the room was reached, and a success sound plays. Characters named Venn or Toutou are pulled
 * in by a coroutine that spins, shrinks and then destroys them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class ExitController : MonoBehaviour {

	private GameObject gameController;
	private GameController gameControllerScript;
	private SoundScript soundScript;


	public bool fakeExit;

	/// <summary>
	/// The Venn and Toutou cases share this flag, so only one character is absorbed per exit.
	/// </summary>
	private bool alreadyEnter = false;
	private bool vridniXEnter = false;

	// Use this for initialization
	void Start () {
		gameController = Bibliotheque.bibliotheque["gameController"];
		gameControllerScript = gameController.GetComponent<GameController>();
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
	}

	void OnTriggerEnter2D(Collider2D other){

		if(tag == "Zone_Exit" && other.tag == "Player" && vridniXEnter == false )
        {
            vridniXEnter = true;

            if (SceneManager.GetActiveScene().name == "chambre")
            {
                gameControllerScript.setChambre(true);
            }

            gameControllerScript.setExitIsTouched(true);
            soundScript.PlaySound("end_success",-1,0);
            gameControllerScript.setFakeExit(fakeExit);
		}

		if(other.name == "Venn" && !alreadyEnter){
			alreadyEnter = true;
			soundScript.PlaySound("end_success",-1,0);
			StartCoroutine(CharaDisappear(other.gameObject));
			// The animation change goes to the last Transform in the child list.
			other.GetComponentsInChildren<Transform>()[other.GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("NumAnimScenario",1);
		}

		if(other.name == "Toutou" && !alreadyEnter){
			alreadyEnter = true;
			StartCoroutine(CharaDisappear(other.gameObject));
		}
	}

	IEnumerator CharaDisappear(GameObject other){

		other.transform.position = Vector3.Lerp(other.transform.position,transform.position,0.05f);

		// Fifty steps 0.025 s apart take about 1.25 s. Each step moves the character 5% nearer the
		// exit and scales it by 0.97, leaving about 0.22 of its size.
		for(int i=0;i<50;i++){
			other.GetComponent<Rigidbody2D>().gravityScale = 0f;
			other.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
			other.transform.Rotate(Vector3.forward * i *2);
			other.transform.position = Vector3.Lerp(other.transform.position,transform.position,0.05f);
			other.transform.localScale = new Vector3(other.transform.localScale.x*0.97f,other.transform.localScale.y*0.97f);
			yield return new WaitForSeconds(0.025f);
		}
		other.transform.position = new Vector3(-999f,999f);
		Destroy(other.gameObject);


	}
}
