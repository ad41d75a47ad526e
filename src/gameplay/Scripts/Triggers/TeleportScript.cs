/*
 * Moves any object whose parent is tagged Livings to secondTeleport, offset by half a unit
 * according to orientationSecond (1 up, 2 right, 3 down, 4 left). isTeleporting is static, so all
 * teleporters share it and are blocked for waitTP seconds after a jump. This keeps an object that
 * arrives at the second pad from being sent straight back.
 */
using UnityEngine;
using System.Collections;

public class TeleportScript : MonoBehaviour
{ 
	public int numTeleport;
	public GameObject secondTeleport;
	public int orientationSecond;
	private static float waitTP = 1f;
    private static bool isTeleporting;
	private float newPosX,newPosY;

	// Use this for initialization
	void Start ()
	{
        // Each teleporter's Start clears the shared flag.
        isTeleporting = false;
        newPosX = 0;
        newPosY = 0;        
	}

	// Update is called once per frame
	void Update ()
	{

	}
	
	void OnTriggerEnter2D(Collider2D other)
	{

		if (tag=="Teleport"&&other.transform.parent.tag=="Livings"&&!isTeleporting)
		{
			// An orientationSecond outside 1 to 4 reuses the previous target, or (0,0) before any
			// teleport. Assigning a Vector2 to the position also sets z to 0.
			switch(orientationSecond)
			{
				case 1:
					newPosX=secondTeleport.transform.position.x;
					newPosY=secondTeleport.transform.position.y+0.5f;
					break;
				case 2:
					newPosX=secondTeleport.transform.position.x+0.5f;
					newPosY=secondTeleport.transform.position.y;
					break;
				case 3:
					newPosX=secondTeleport.transform.position.x;
					newPosY=secondTeleport.transform.position.y-0.5f;
					break;
				case 4:
					newPosX=secondTeleport.transform.position.x-0.5f;
					newPosY=secondTeleport.transform.position.y;
					break;
			}
			other.transform.position = new Vector2(newPosX,newPosY);
			StartCoroutine(CooldownTP());
		}
	}

	IEnumerator CooldownTP()
	{
		isTeleporting=true;
		yield return new WaitForSeconds(waitTP);
		isTeleporting=false;
	}

}
