using UnityEngine;
 

public class ButtonRouxbotScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter2D(Collider2D other){
		if (other.tag == "Player") {
			Debug.Log(transform.parent.parent.name);
		}
	}
}
