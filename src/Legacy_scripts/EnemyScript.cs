/*
 * Stores an enemy's direction and speed cap, mirrors its sprite when turning, and plays a failure
 * sound when it dies.
 */
using UnityEngine;

public class EnemyScript : MonoBehaviour {

	public int sens;
	public float speed;

	public float maxSpeed = 2;

	protected GameObject character;
	protected CharacterControllerScript charaScript;
	protected GameObject gameController;
	protected GameController gameControllerScript;

	protected SoundScript soundScript;



	public void Flip(bool first = false)
	{
		Vector3 scaleFlip = transform.localScale;
		scaleFlip.x *= -1;
		transform.localScale = scaleFlip;
		
		// With first set, only the sprite is mirrored and sens keeps its value.
		if (!first)
			sens *= -1;
	}

	public void Dead()
	{
		soundScript.PlaySound ("end_failure");
	}

	public void Move(int leSens, float laSpeed)
	{
		sens = leSens;
		maxSpeed = laSpeed;
	}
}
