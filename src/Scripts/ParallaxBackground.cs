using UnityEngine;

public class ParallaxBackground : MonoBehaviour {

	public float parallaxFactor;

	// Use this for initialization
	void Start () {
		SmoothCamera2D smoothCamera = Camera.main.GetComponent<SmoothCamera2D>();
		smoothCamera.onCameraTranslateX += MoveX;
		smoothCamera.onCameraTranslateY += MoveY;
	}

	// deltaMovement = ancienne position - nouvelle : le decor suit la camera selon son facteur
	void MoveX(float deltaMovement){
		transform.position = new Vector3(transform.position.x - deltaMovement * parallaxFactor, transform.position.y, transform.position.z);
	}

	void MoveY(float deltaMovement){
		transform.position = new Vector3(transform.position.x, transform.position.y - deltaMovement * parallaxFactor, transform.position.z);
	}

	// redressement decor apres une rotation du level
	public void UpdateParallax(int rotationState){
		transform.rotation = Quaternion.identity;
	}
}
