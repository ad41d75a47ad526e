using UnityEngine;

public class TabGoals : MonoBehaviour {

	//en fonction du num du coin on a la rotation associee a ce coin
	public Vector3[] tabZoneRotation;
	public Vector3 zoneExitCoord;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
}
