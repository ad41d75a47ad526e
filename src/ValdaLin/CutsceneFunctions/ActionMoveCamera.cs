/*
 * Moves a cutscene object in straight-line steps during fixed updates until it is within 0.05
 * units of a target on x and y. MoveCam stores the target, derives a per-tick step from the
 * distance and the requested time, and turns movement on; FixedUpdate then advances and, when it
 * arrives, optionally starts the numbered cutscene manager's WaitPause coroutine labeled
 * "MoveCam". MoveCameraData is the serializable action that reaches this component through the
 * Bibliotheque "cinematicScripts" entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActionMoveCamera : MonoBehaviour
{
    private int _numCutscene;
    private GameObject _cible;
    private Vector3 _target;

    private float _time;

    private float _pause;

    private float _step;
    private bool _move;

    private bool _suite;

    // Use this for initialization
    void Start ()
    {
        _move = false;
    }

    void FixedUpdate()
    {
        if(_move)
        {
            // Arrival is tested on x and y only, so a difference in z alone never stops or
            // continues the move.
            if(_cible.transform.localPosition.x < _target.x - 0.05f || _cible.transform.localPosition.x > _target.x + 0.05f 
                || _cible.transform.localPosition.y < _target.y - 0.05f || _cible.transform.localPosition.y > _target.y + 0.05f)
            {
                _cible.transform.localPosition = Vector3.MoveTowards(_cible.transform.localPosition, _target, _step);
            }
            else
            {
                // The step clamps at the target, so the last tick lands exactly on it and the next
                // tick takes this branch.
                if (_move)
                {
                    _move = false;
                    if (_suite)
                    {
                        StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "MoveCam"));
                    }
                }
            }
        }
    }

    public void MoveCam(GameObject cible , Vector3 target, float time, GameObject objectTarget = null, bool suite = false, float pause = 0, int numCutscene = 0)
    {
        _numCutscene = numCutscene;
        _suite = suite;
        _pause = pause;

        if (objectTarget != null)
        {
            // Takes x and y from the followed object but keeps the moved object's own z, so the
            // camera keeps its depth.
            _target = new Vector3(objectTarget.transform.position.x, objectTarget.transform.position.y, cible.transform.position.z);
        }
        else
        {
            _target = target;
        }
        _time = time;
    
        _cible = cible;
        
        // Assumes Unity's default 0.02 s fixed timestep: distance 10 over time 2 gives a step of
        // 0.1 per tick, so 100 ticks, about 2 seconds. The time must be positive; zero makes the
        // step infinite or NaN.
        _step = (Vector3.Distance(_cible.transform.localPosition, _target) * 0.02f) / _time ;
        _move = true;
    }

    IEnumerator Move(Vector3 target, float speed)
    {
        float i = 0.0f;
        float rate = 1.0f / speed;

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;

            _cible.transform.localPosition = Vector3.MoveTowards(_cible.transform.localPosition, _target, i);

            yield return null;
        }
    }

    /// <summary>
    /// Launch reads the target, time and follow object from this data, along with the inherited
    /// object, chaining flag, pause and cutscene number.
    /// </summary>
    [System.Serializable]
    public class MoveCameraData : ActionCinematic
    {
        public float _time;
        public GameObject _objectTarget;
        public Vector3 _target;

        public MoveCameraData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionMoveCamera>().MoveCam(_cible, _target, _time, _objectTarget, _suite, _pause, _numCutscene);
        }
    }
}
