/*
 * Makes a one-way lane for the player. Each frame it ignores collisions between lane and character
 * while the character's lower part is below the lane's top, and restores them once above, so the
 * character can rise through and land on it. state picks the measured extent used and the layer
 * (22 or 23). While below and airborne in the trigger the character is flagged as traversing;
 * leaving the trigger clears the flag.
 */
using UnityEngine;

public class TraversableScript : MonoBehaviour
{

    private GameObject character;
    CharacterControllerScript charaScript;

    bool below;
    bool condition;
    Bounds bounds;
    float boundsX;
    float boundsY;


    public int state;

    // Use this for initialization
    void Start()
    {
        character = Bibliotheque.bibliotheque["character"];
        charaScript = character.GetComponent<CharacterControllerScript>();
        below = false;

        // Starts empty at the lane's position and grows to cover every child renderer.
        bounds = new Bounds(transform.position, Vector3.zero);

        foreach (Renderer r in GetComponentsInChildren<Renderer>())
        {
            bounds.Encapsulate(r.bounds);
            // Sums renderer widths, not heights; only used by state 1.
            boundsY += r.bounds.size.x;
        }

        // state 0 takes the height as boundsX, state 1 the width.
        if (state == 0)
        {
            boundsX = bounds.size.y;
            gameObject.layer = 22;
        }
        if (state == 1)
        {
            boundsX = bounds.size.x;
            gameObject.layer = 23;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // (On regarde si ça ne le fait pas to quand il y a pas de character aka en fin de niveau)
        if (charaScript.getIsEnded()==false && character != null)
        {

            // ---- Définition de l'état ----
            // - 0 -> au dessus de la lane 
            // - 1 -> en dessous de la lane 
            // - 2 -> dedans
            if ((state == 0 && (character.transform.position.y - character.GetComponentsInChildren<Transform>()[character.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 3.5f < transform.position.y + boundsX / 2)) || (state == 1 && (character.transform.position.y - character.GetComponentsInChildren<Transform>()[character.GetComponentsInChildren<Transform>().Length - 1].GetComponent<Renderer>().bounds.size.y / 3 < transform.position.y + boundsY /2)))
                
            {
				// The character's y minus its last child renderer's height /3.5 (state 0) is
				// compared to lane y plus half the extent. Example: lane y 2, boundsX 1 gives 2.5;
				// height 3.5 and y 3.4 gives 2.4, so collision is ignored.
				Physics2D.IgnoreCollision (GetComponent<Collider2D>(),character.GetComponent<Collider2D>());
                below = true;
            }
            else
            {
				// Collision is restored so the character stands on the lane.
				Physics2D.IgnoreCollision (GetComponent<Collider2D>(),character.GetComponent<Collider2D>(),false);
                below = false;
            }

        }

    }

    /// <summary>
    /// Traversing needs both below and not grounded.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player" && below==true && !charaScript.getIsGrounded())
        {
            charaScript.setIsTraversing(true);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            charaScript.setIsTraversing(false);
        }
    }

}
