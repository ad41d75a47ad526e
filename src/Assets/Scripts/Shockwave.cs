/*
 * Pushes nearby Hoop-tagged bodies away from this object. LaunchShockwave gathers trigger
 * colliders within radius of the ground check of the CharacterControllerScript on the same object.
 * AddExplosionForce then applies a force that falls off with distance on each axis, sets
 * HoopScript.justCatapulted, and 0.05 s later swaps it for catapulted.
 */
using UnityEngine;
using System.Collections;

public class Shockwave : MonoBehaviour {

	Vector3 explosionPos;
	public float radius = 5.0F;
	public float power = 10.0F;
	Collider2D[] colliders;

	void Update () {
	}

	public void LaunchShockwave() {
		// The search circle is centred on the ground check, but the force direction is measured
		// from transform.position.
		colliders = Physics2D.OverlapCircleAll(GetComponent<CharacterControllerScript>().GetGroundCheck().transform.position, radius);
		foreach (Collider2D hit in colliders)
		{
			if(hit.isTrigger) {
				Rigidbody2D rb = hit.GetComponent<Rigidbody2D>();
			
				if (rb != null)
					AddExplosionForce(rb, power, transform.position);
				
			}
		}
	}
		
		/// <summary>
		/// Adds an explosion force on rigidbody body.
		/// </summary>
		/// <param name="body">Body.</param>
		/// <param name="expForce">Exp force.</param>
		/// <param name="expPosition">Exp position.</param>
		public void AddExplosionForce(Rigidbody2D body, float expForce, Vector3 expPosition)
		{
		
		if(body.tag == "Hoop")	{
			Debug.Log ("ok");
			body.GetComponent<HoopScript>().justCatapulted = true;
			Vector2 dir = body.transform.position - expPosition;
			
			float dirX;
			float dirY;
			
			// Divides by the larger absolute component so that component becomes ±1, rounded to 2
			// decimals: (2, -1) gives (1, -0.5).
			if(Mathf.Abs(dir.x) > Mathf.Abs(dir.y)) {
				dirX = (float) System.Math.Round((double)dir.x/(Mathf.Abs(dir.x)), 2);
				dirY = (float) System.Math.Round((double)dir.y/(Mathf.Abs(dir.x)), 2);
			}
			else {
				dirX = (float) System.Math.Round((double)dir.x/(Mathf.Abs(dir.y)), 2);
				dirY = (float) System.Math.Round((double)dir.y/(Mathf.Abs(dir.y)), 2);
			}
			
			Debug.Log ("New X = " + dirX + " EEEEET dir.x = " + dir.x);
			Debug.Log ("New Y = " + dirY + " EEEEET dir.y = " + dir.y);
			
			// Falloff is the product of per-axis factors: with radius 5 and dir (2, -1), (1 - 0.4)
			// * (1 - 0.2) = 0.48.
			float forceDir = (1 - Mathf.Abs(dir.x)/radius)*(1 - Mathf.Abs(dir.y)/radius);
			
			Debug.Log ("LA FORCE = " + forceDir);
			Vector2 newDir;
			
			// Targets above the origin get five times the vertical push.
			if(dir.y > 0)
				newDir = new Vector2(dirX * forceDir, dirY * forceDir * 5) * power;
			else
				newDir = new Vector2(dirX * forceDir, dirY * forceDir) * power;
			body.AddForce(newDir);
			StartCoroutine(FoeCatapulted(body.GetComponent<Collider2D>(), dir));
		}
	}
	
	/// <summary>
	/// After 0.05 s the target is switched from justCatapulted to catapulted.
	/// </summary>
	IEnumerator FoeCatapulted(Collider2D other, Vector2 dir) {
		yield return new WaitForSeconds(0.05f);
		
		other.GetComponent<HoopScript>().catapulted = true;
		other.GetComponent<HoopScript>().justCatapulted = false;
	}
}
