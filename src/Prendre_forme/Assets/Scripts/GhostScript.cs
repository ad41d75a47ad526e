/*
 * Makes this object retrace the player's path: Update records the player's position on alternate
 * frames into playerPositions, and once GoStart's half-second delay has passed and
 * CharacterControllerScript.depart is set, it moves toward the stored points in order, advancing j
 * on arrival.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GhostScript : MonoBehaviour
{
	public Transform player;
	public float speed;

	private int i = 0;
	private int j = 0;
	private int k = 0;

	private bool start;
	private ArrayList playerPositions = new ArrayList ();
	private Vector3 posMoment;

	private float startTime;
	private float journeyLength;
	private Vector3 startPoint;
	private Vector3 endPoint;
	private int targetwaypoint;
	private bool okAdd = true;


	void Start()
	{
		StartCoroutine (GoStart ());

		startPoint = transform.position;
		startTime = Time.time;

		targetwaypoint = 0;
		playerPositions.Add (player.transform.position);
		endPoint = (Vector3)playerPositions[targetwaypoint];
	}

	IEnumerator GoStart()
	{
		yield return new WaitForSeconds (0.5f);
		start = true;
		startTime = Time.time;
	}
	void Update()
	{
		if (okAdd) {
			playerPositions.Add (player.transform.position);
			i++;
		}
		okAdd = !okAdd;

		if (start && CharacterControllerScript.depart) {
			
			posMoment = (Vector3)playerPositions [j];

			journeyLength = Vector3.Distance (transform.position, posMoment);

			// Arrival is judged by rounding both coordinates to one decimal, so nearby points
			// count as reached; j stops at the last stored point.
			if (System.Math.Round (transform.position.x, 1) != System.Math.Round (posMoment.x, 1) || System.Math.Round (transform.position.y, 1) != System.Math.Round (posMoment.y, 1)) {
				
				float distCovered = (Time.time - startTime) * speed;

				// Used as the maximum step of MoveTowards, so the step grows with time since
				// startTime and shrinks with distance: speed 2, 0.5 s elapsed and 4 units left
				// give a step of 0.25.
				float fracJourney = distCovered / journeyLength;

				transform.position = Vector3.MoveTowards (transform.position, posMoment, fracJourney);

			} else if (j < playerPositions.Count - 1) {
				
				j += 1;
				startTime = Time.time;
			}
		}
	}

	void FixedUpdate()
	{
	}


	IEnumerator RemoveTab(int index)
	{
		yield return new WaitForSeconds (1f);

		playerPositions.RemoveAt (index);
	}
}
