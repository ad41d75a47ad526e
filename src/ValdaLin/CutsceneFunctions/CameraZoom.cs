/*
 * Changes an orthographic camera's size by a fixed amount at a constant rate per fixed update,
 * then optionally starts the cutscene manager's WaitPause coroutine labeled "Zoom". Zoom sets the
 * target size and raises one of two flags. FixedUpdate steps toward the target, snaps to it
 * exactly and clears the flag. A zoom-in shrinks the orthographic size, and a zoom-out grows it.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    private int _numCutscene;
    private GameObject _cible;
    private bool _suite;

    private bool _zoom;
    private float _distance;
    private float _duration;

    private float _pause;
    private bool _dezoomOK;
    private bool _zoomOK;

    private float _end;
    private float _ajout;

    // Use this for initialization
    void Start () {
        _dezoomOK = false;
        _zoomOK = false;
    }

    void FixedUpdate()
    {
        if(_dezoomOK)
        {
            // Stepping can overshoot by less than one increment, so the size is set exactly to the
            // end value once it is passed.
            if(_cible.GetComponent<Camera>().orthographicSize < _end)
            {
                _cible.GetComponent<Camera>().orthographicSize += _ajout;
            }
            else
            {
                _cible.GetComponent<Camera>().orthographicSize = _end;
                _dezoomOK = false;

                if(_suite)
                {
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene).GetComponent<CinematicManager>().WaitPause(_pause, "Zoom"));
                }
            }
        }

        if (_zoomOK)
        {
            if (_cible.GetComponent<Camera>().orthographicSize > _end)
            {
                _cible.GetComponent<Camera>().orthographicSize -= _ajout;
            }
            else
            {
                _cible.GetComponent<Camera>().orthographicSize = _end;
                _zoomOK = false;

                if (_suite)
                {
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene).GetComponent<CinematicManager>().WaitPause(_pause, "Zoom"));
                }
            }
        }
    }

    public void Zoom(GameObject cible, float theZoom, float theDuration, bool zoom = false, bool suite = false, float pause = 0, int numCutscene = 0)
    {
        _numCutscene = numCutscene;
        _cible = cible;
        _pause = pause;
        _suite = suite;
        // The increment is computed before the end size, and both use the current size at the
        // moment of the call.
        _ajout = calculAjout(theZoom, theDuration);

        if (zoom)
        {
            // A negative zoom amount here puts the end above the current size, so the first tick
            // snaps straight to it.
            _end = _cible.GetComponent<Camera>().orthographicSize - theZoom;
            _zoomOK = true;
        }
        else
        {
            _end = _cible.GetComponent<Camera>().orthographicSize + theZoom;
            _dezoomOK = true;
        }
    }

    /// <summary>
    /// Assumes a 0.02 s fixed timestep: a zoom of 2 over 1 second gives 0.04 per tick, which is 50
    /// ticks. The absolute value keeps the step positive whatever the sign of the amount.
    /// </summary>
    private float calculAjout(float theZoom, float duration)
    {
        return Mathf.Abs(theZoom) * 0.02f / duration;
    }

    [System.Serializable]
    public class ZoomCameraData : ActionCinematic
    {
        public float _distance;
        public float _duration;

        public bool _zoom;

        public ZoomCameraData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<CameraZoom>().Zoom(_cible, _distance, _duration, _zoom, _suite, _pause, _numCutscene);
        }
    }
}
