/*
 * Runs a spike trap that grows out of its base, waits, retracts quickly, waits two seconds and
 * grows again, looping for as long as it exists. Start turns the z rotation into one of four
 * directions and switches the glow light off. Each FixedUpdate either extends the collider and
 * sprite while brightening the light, or shrinks them while dimming it. The WaitShrink coroutine
 * flips the phase after a delay. Touching any collider tagged Player kills the character.
 */
using UnityEngine;
using System.Collections;

public class MushroomTrap : MonoBehaviour {
	/// <summary>
	/// Both i and j step together: i drives the collider height and j the sprite offset.
	/// </summary>
	private float i;
	private float j;
	private float k;
	private int sens;
	/// <summary>
	/// Sign applied to height, offset and sprite position; it stays 1 here, so the trap always
	/// extends along local +y.
	/// </summary>
	private int sens2 = 1;
	private int rotation;
	private Vector2 theSize;
	private Vector2 theOffset;
	private Vector2 theImgPos;
	bool shrink;
	SpriteRenderer imgTrap;
	
    private GameObject gameController;
    private GameController gameControllerScript;
    private SoundScript soundScript;

	// Use this for initialization
	void Start () {
        gameController = Bibliotheque.bibliotheque["gameController"];
        gameControllerScript = gameController.GetComponent<GameController> ();
		soundScript = Bibliotheque.bibliotheque["soundScript"].GetComponent <SoundScript>();
		// The angle is truncated to an int before the test, so 45.7 degrees becomes 45 and still
		// counts as direction 1.
		rotation = (int)transform.eulerAngles.z;
		if (rotation > 315 || rotation <= 45)
		{
			sens = 1;
		}
		else if (rotation > 45 && rotation <= 135)
		{
			sens = 4;
		}
		else if (rotation > 135 && rotation <= 225)
		{
			sens = 3;
		}
		else if (rotation > 225 && rotation <= 315)
		{
			sens = 2;
		}
		imgTrap = GetComponentInChildren<SpriteRenderer> ();
		// Index 0 of GetComponentsInChildren is this transform itself, so [1] is the first
		// descendant, and its own [1] is the descendant holding the light.
		GetComponentsInChildren<Transform>()[1].gameObject.GetComponentsInChildren<Transform>()[1].GetComponent<Light>().intensity = 0;
    }
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate () {
		// Both direction groups run the same code, because the box and sprite are changed in local
		// space and the object's rotation orients them.
		if (sens == 1 || sens == 3) 
		{
			if (shrink == false)
			{
				// Height is read before it is updated, so growth goes one step past 2 before the
				// wait starts.
				if (theSize.y <= 2)
				{
					theSize = new Vector2(0.7f,i*sens2);
					// Offset (i - 0.5) / 2 pins the box's bottom edge at local y -0.25 while it
					// grows: at i = 1 the box is 1 tall and centred at 0.25, spanning -0.25 to
					// 0.75.
					theOffset = new Vector2(0.01f,((i - 0.5f) / 2) * sens2);
					theImgPos = new Vector2(0, (-1.1f + j) * sens2);
					GetComponent<BoxCollider2D> ().size = theSize;
					GetComponent<BoxCollider2D> ().offset = theOffset;
					imgTrap.transform.localPosition = theImgPos;
					// At 0.01 per step, full height takes about 200 physics steps.
					i = i + 0.01f;
					j = j + 0.01f;
					// k rises by 0.006 per step and the light gains k squared, so it brightens
					// slowly at first, then faster. Brightening stops once intensity passes 6.9.
					k += 0.006f;
					if (GetComponentsInChildren<Transform> ()[1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity <= 6.9f) {
						GetComponentsInChildren<Transform> () [1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity += k * k;
					}
				}
				else
				{
					StartCoroutine (WaitShrink (true, 0.25f));
				}
			} else if (theSize.y >= 0) {
				theSize = new Vector2(0.7f,i*sens2);
				theOffset = new Vector2(0.01f,((i - 0.5f) / 2) * sens2);
				theImgPos = new Vector2(0, (-1.1f + j) * sens2);
				GetComponent<BoxCollider2D> ().size = theSize;
				GetComponent<BoxCollider2D> ().offset = theOffset;
				imgTrap.transform.localPosition = theImgPos;
				// Retraction is twenty times faster, at 0.2 per step, so it takes about ten steps
				// to drop from 2 below zero. The light loses 0.75 per step.
				i = i - 0.2f;
				j = j - 0.2f;
				if (GetComponentsInChildren<Transform> ()[1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity >= 0) {
					GetComponentsInChildren<Transform> () [1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity -= 0.75f;
				}
			}
			else 
			{
				// Once fully retracted, k is reset for the next glow ramp and growth resumes after
				// two seconds.
				k = 0;
				StartCoroutine (WaitShrink (false, 2f));
			}
		} else if (sens == 2 || sens == 4) {
			if (shrink == false)
			{
				if (theSize.y <= 2)
				{
					theSize = new Vector2(0.7f,i*sens2);
					theOffset = new Vector2(0.01f,((i - 0.5f) / 2) * sens2);
					theImgPos = new Vector2(0, (-1.1f + j) * sens2);
					GetComponent<BoxCollider2D> ().size = theSize;
					GetComponent<BoxCollider2D> ().offset = theOffset;
					imgTrap.transform.localPosition = theImgPos;
					i = i + 0.01f;
					j = j + 0.01f;
					k += 0.006f;
					if (GetComponentsInChildren<Transform> ()[1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity <= 6.9f) {
						GetComponentsInChildren<Transform> () [1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity += k * k;
					}
				}
				else
				{
					StartCoroutine (WaitShrink (true, 0.25f));
				}
			} else if (theSize.y >= 0) {
				theSize = new Vector2(0.7f,i*sens2);
				theOffset = new Vector2(0.01f,((i - 0.5f) / 2) * sens2);
				theImgPos = new Vector2(0, (-1.1f + j) * sens2);
				GetComponent<BoxCollider2D> ().size = theSize;
				GetComponent<BoxCollider2D> ().offset = theOffset;
				imgTrap.transform.localPosition = theImgPos;
				i = i - 0.2f;
				j = j - 0.2f;
				if (GetComponentsInChildren<Transform> ()[1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity >= 0) {
					GetComponentsInChildren<Transform> () [1].gameObject.GetComponentsInChildren<Transform> () [1].GetComponent<Light> ().intensity -= 0.75f;
				}
			}
			else 
			{
				k = 0;
				StartCoroutine (WaitShrink (false, 2f));
			}
		}
	}

	IEnumerator WaitShrink(bool value, float timeWait) {
		yield return new WaitForSeconds(timeWait);
		shrink = value;
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "Player") {
			gameControllerScript.setCharaIsDead (true);
			soundScript.PlaySound ("end_failure");
		}
	}
}
