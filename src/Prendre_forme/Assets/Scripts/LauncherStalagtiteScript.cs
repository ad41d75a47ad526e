/*
 * Loads a missile prefab chosen by type in Awake, turns the Z rotation into one of four directions
 * in Start, and for type 1 keeps spawning missiles every two seconds. Each SpawnMissile run starts
 * the next one, and Rotation cycles the direction used by later spawns.
 */
using UnityEngine;
using System.Collections;

public class LauncherStalagtiteScript : MonoBehaviour {

	GameObject missile_prefab;

	/// <summary>
	/// Read in Awake, so it must be set before then; any value other than 1 loads the large
	/// missile.
	/// </summary>
	public int type = 1; // 1 = missile classique, 2 = gros missile

	private int rotation;
	private int sens;

	void Awake () {

		if (type == 1) {
			missile_prefab = Resources.Load ("Prefabs/Foes/Missile") as GameObject;
		} else {
			missile_prefab = Resources.Load ("Prefabs/Foes/GrosMissile") as GameObject;
		}
	}


	void Start () {

		rotation = (int)transform.eulerAngles.z;

		// The angle is truncated to an int, so 90 gives 4, while 0 or 350 give 1.
		if (rotation > 315 || rotation <= 45) {
			
			sens = 1;

		} else if (rotation > 45 && rotation <= 135) {
			
			sens = 4;

		} else if (rotation > 135 && rotation <= 225) {
			
			sens = 3;
			
		} else if (rotation > 225 && rotation <= 315) {
			
			sens = 2;
		} 

		// Only type 1 starts the repeating spawn here.
		if (type == 1) {
			StartCoroutine (SpawnMissile ());
		}
	}


	void FixedUpdate()
	{

	}



	public IEnumerator SpawnMissile(float timeWait = 2, bool oneshot = false)
	{
		yield return new WaitForSeconds (timeWait);

		// Index 1 skips this object's own Transform, so the missile appears at the first child's x
		// and y, with z set to -1.
		GameObject missile_clone = Instantiate (missile_prefab, new Vector3 (GetComponentsInChildren<Transform> () [1].position.x, GetComponentsInChildren<Transform> () [1].position.y, -1f), transform.rotation) as GameObject;
		missile_clone.transform.parent = transform.parent.parent.gameObject.GetComponentsInChildren<Transform> () [1];
		missile_clone.GetComponent<MissileStalagtiteScript> ().SetSpeed (sens);

		if (!oneshot) {
			// The next run uses the default 2 second wait and keeps repeating, whatever arguments
			// this run received.
			StartCoroutine (SpawnMissile ());
		}
	}

	public void Rotation()
	{
		// Cycles 1, 2, 3, 4, then back to 1.
		sens++;

		if (sens > 4) {
			sens = 1;
		}
	}
}
