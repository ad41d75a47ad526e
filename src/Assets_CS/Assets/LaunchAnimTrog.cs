using UnityEngine;

public class LaunchAnimTrog : MonoBehaviour {

	// Expression du visage de Trogoglux (dernier enfant, comme pour les autres persos)
	public void ChangeExpression(int value){
		GetComponentsInChildren<Transform>()[GetComponentsInChildren<Transform>().Length-1].GetComponent<Animator>().SetInteger("Expression", value);
	}
}
