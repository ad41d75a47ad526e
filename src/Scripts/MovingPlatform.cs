using UnityEngine;

public class MovingPlatform : MonoBehaviour {

	public Transform[] points;
	public float speed;

	private int numPoint = 0;
	private int sens = 1;
	private Vector3 target;

	// Use this for initialization
	void Start () {
		setNewTarget(false);
	}

	void FixedUpdate () {
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.fixedDeltaTime);
		if(transform.position == target){
			setNewTarget(true);
		}
	}

	// next : on passe au point suivant (aller-retour), sinon on vise le meme point la ou il se trouve maintenant
	public void setNewTarget(bool next){
		if(next){
			if(numPoint + sens < 0 || numPoint + sens >= points.Length){
				sens = -sens;
			}
			numPoint += sens;
		}
		target = points[numPoint].position;
	}
}
