/*
 * Jitters a camera's position each frame for a cutscene, then optionally starts the cutscene
 * manager's WaitPause coroutine labeled "Shake". Shake records the camera, its start position and
 * the intensity and decay values. Update then offsets x and y by random amounts scaled by the
 * current intensity until a countdown reaches zero. In the default mode the intensity itself
 * decays; in duration mode the amplitude stays fixed while a separate counter runs down.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CameraShake : MonoBehaviour
{
    private int _numCutscene;
    private Camera _cible;
    private float _decay;
    private float _intensity;

    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
    private float shake_intensity;

    private float _pause;

    private bool isShake;
    private bool _suite;
    private bool _onDuree;
    private float shake_duree;

    // Use this for initialization
    void Start ()
    {
        isShake = false;
    }
	
	// Update is called once per frame
	void Update ()
    {
		if(isShake)
        {
            // With intensity 0.5 and decay 0.01, either mode lasts 50 frames. Because this runs in
            // Update, the real duration depends on frame rate.
            if ((shake_duree > 0 && _onDuree) || (shake_intensity > 0 && !_onDuree))
            {
                // The camera must carry a SmoothCamera2D. While it scrolls, offsets add to the
                // current position so the follow motion is kept; otherwise they are taken around
                // the recorded start position.
                if(_cible.GetComponent<SmoothCamera2D>().activeScroll)
                {
                    _cible.transform.position = new Vector3(_cible.transform.position.x + Random.insideUnitSphere.x * shake_intensity, _cible.transform.position.y + Random.insideUnitSphere.y * shake_intensity, _cible.transform.position.z);
                }
                else
                {
                    _cible.transform.position = new Vector3(originPosition.x + Random.insideUnitSphere.x * shake_intensity, originPosition.y + Random.insideUnitSphere.y * shake_intensity, _cible.transform.position.z);
                }

                if (_onDuree)
                {
                    shake_duree -= shake_decay;
                }
                else
                {
                    shake_intensity -= shake_decay;
                }
            }
            else
            {
                isShake = false;
                if (_suite)
                {
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene).GetComponent<CinematicManager>().WaitPause(_pause, "Shake"));
                }
            }
        }
    }

    /// <summary>
    /// In the default mode this ends the shake on the next frame. In duration mode it only zeroes
    /// the amplitude while the counter keeps running.
    /// </summary>
    public void StopShake()
    {
        shake_intensity = 0f;
    }

    public void Shake(GameObject cible, float decay, float intensity,  bool suite = false, float pause = 0, int numCutscene = 0, bool onDuree = false)
    {
        _numCutscene = numCutscene;
        _suite = suite;
        _pause = pause;
        _cible = cible.GetComponent<Camera>();

        originPosition = _cible.transform.position;
        

        isShake = true;

        _onDuree = onDuree;
        // Both counters start from the intensity, so in duration mode the intensity value also
        // sets how many decay steps the shake lasts.
        shake_duree = intensity;
        shake_intensity = intensity;
        shake_decay = decay;
    }

    /// <summary>
    /// Launch always uses the default decaying-intensity mode, because it does not pass onDuree.
    /// </summary>
    [System.Serializable]
    public class ShakeCameraData : ActionCinematic
    {
        public float _decay;
        public float _intensity;

        public ShakeCameraData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<CameraShake>().Shake(_cible, _decay, _intensity, _suite, _pause, _numCutscene);
        }
    }
}
