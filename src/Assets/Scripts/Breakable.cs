/*
 * A breakable platform that, once GoBreak is called, plays its pieces' broken animation, throws
 * off the "Rampant"-tagged enemies standing on it and turns off its solid colliders, then rebuilds
 * itself two seconds later. Enemies are tracked in listRampant through trigger enter and exit, and
 * that list drives both ejection and collision ignoring. On rebuild, solid colliders come back
 * half a second after the animation flips, so the platform has reappeared first.
 */
using UnityEngine;
using System.Collections;

public class Breakable : MonoBehaviour
{
    /// <summary>
    /// Child holding the animated platform pieces; index 0 of GetComponentsInChildren is this
    /// object itself, so [1] is the first child found after it.
    /// </summary>
    GameObject les_renderer;
    GameController gameControllerScript;
    /// <summary>
    /// Enemies currently inside the trigger; entries are not removed when destroyed, hence the null
    /// checks.
    /// </summary>
    public ArrayList listRampant = new ArrayList();
    /// <summary>
    /// Set straight from ChangePlatform's argument, so it turns true at rebuild even before
    /// colliders re-enable.
    /// </summary>
    bool usable = true;
    
    // Use this for initialization
    void Start()
    {
        les_renderer = GetComponentsInChildren<Transform>()[1].gameObject;
        gameControllerScript = Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>();
    }

    // Update is called once per frame
    void Update()
    {
		if(InputManager.instance.keyPressed(KeyCode.H))
		{
		}
    }

    /// <summary>
    /// False breaks the platform, true rebuilds it; the loop starts at 1 to skip the pieces'
    /// container.
    /// </summary>
    void ChangePlatform(bool value)
    {
        // (On parcourt tout les éléments de la plateforme)
        for (int index = 1; index < les_renderer.GetComponentsInChildren<Transform>().Length; index++)
        {
            // (On set la variable ChangeEtat en true ou en false pour passer de l'état (2)Broken à l'état (1)Platform et inversement)
            transform.GetComponentsInChildren<Transform>()[1].GetComponentsInChildren<Transform>()[index].GetComponent<Animator>().SetBool("ChangeEtat", value);
            
        }

        // (Si on passe à l'état cassé, on désactive tout de suite les colliders solides de la plateforme)
        if (value == false)
        {
            // Enemies are stopped and switched to their catapulted state before collisions with
            // them are ignored.
            EjectRampant();
            foreach (GameObject rampant in listRampant)
            {
                if (rampant != null)
                {
                    // The platform's second collider stops touching each enemy's first collider,
                    // letting it fall through; the child's layer is set to 0 as well.
                    Physics2D.IgnoreCollision(GetComponentsInChildren<Collider2D>()[1], rampant.GetComponents<Collider2D>()[0], true);
                }
                transform.GetChild(1).gameObject.layer = 0;
            }
            StartCoroutine(ChangeCollider(0, value));
        }
        // (Si on repart en platform on attend un petit peu que la platform soit apparue pour réactiver les colliders solides)
        if (value == true)
        {
            StartCoroutine(ChangeCollider(.5f, value));
        }

        usable=value;
    }

    /// <summary>
    /// Only solid colliders are toggled, so the trigger keeps tracking enemies while broken.
    /// </summary>
    IEnumerator ChangeCollider(float timeWait, bool value)
    {
        yield return new WaitForSeconds(timeWait);
        foreach (Collider2D leCollider in GetComponentsInChildren<Collider2D>())
        {
            if (leCollider.isTrigger == false)
            {
                leCollider.enabled=value;
            }	
        }
    }

    void EjectRampant()
    {
        foreach (GameObject rampant in listRampant)
        {
			Debug.Log("OKQDOIQDUQO");
            if (rampant != null)
            {
                rampant.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
                Enemy2Script rampant_script = rampant.GetComponent<Enemy2Script>();

                // The downward push runs 0.1 s later, after this zeroed velocity.
                StartCoroutine(EjectRampant2(rampant));
                rampant_script.SetBreakableState(1);

                rampant_script.setCatapultState(3);
                rampant_script.SetCatapulted(true);
            }
        }
    }

    IEnumerator EjectRampant2(GameObject rampant)
    {
        yield return new WaitForSeconds(.1f);

        rampant.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -200));
    }

    /// <summary>
    /// Rebuild starts two seconds after GoBreak.
    /// </summary>
    IEnumerator Reconstruct()
    {
        yield return new WaitForSeconds(2);
        ChangePlatform(true);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.isTrigger && other.tag == "Player")
        {
        }


        // Undoes the fall-through for the leaving enemy and puts the child back on layer 25.
        if (other.isTrigger && other.tag == "Rampant")
        {
            listRampant.Remove(other.gameObject);
            Physics2D.IgnoreCollision(GetComponentsInChildren<Collider2D>()[1], other.gameObject.GetComponents<Collider2D>()[0], false);
            transform.GetChild(1).gameObject.layer = 25;
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isTrigger && other.tag == "Rampant")
        {
            // A solid collider already off means the platform is broken, so a newly arriving enemy
            // falls through too.
            if (GetComponentsInChildren<Collider2D>()[1].enabled==false)
            {
                Physics2D.IgnoreCollision(GetComponentsInChildren<Collider2D>()[1], other.gameObject.GetComponents<Collider2D>()[0], true);
                transform.GetChild(1).gameObject.layer = 0;
            }
            // ArrayList keeps duplicates; an enemy entering twice is listed twice, and Remove
            // drops one entry.
            listRampant.Add(other.gameObject);
        }
    }

    public void GoBreak()
    {
        ChangePlatform(false);    
        StartCoroutine(Reconstruct());
    }
    public bool GetUsable()
    {
        return usable;
    }
}
