/*
 * Fades a CanvasGroup overlay across fixed updates for cutscene transitions, then optionally
 * starts the cutscene manager's WaitPause coroutine labeled "Transition". TransitionFadeIn sets
 * the starting alpha and raises one direction flag. FixedUpdate then changes alpha by a per-tick
 * amount until it reaches 0 or 1 and snaps it there.
 */
using UnityEngine;

public class TransitionCamera : MonoBehaviour
{
    private int _numCutscene;
    private bool _suite;
    private bool _fadein;

    /// <summary>
    /// Must be assigned in the inspector; every fade reads and writes its alpha.
    /// </summary>
    public CanvasGroup _myCG;

    private float _duration;

    private float _pause;

    private bool _transition_in;
    private bool _transition_out;

    // Use this for initialization
    void Start ()
    {
        _suite = false;

        if (TryAgainScript.instance != null && TryAgainScript.instance.alreadyDead)
        {
        }
    }

    void FixedUpdate()
    {
        if (_transition_in)
        {
            FadeIn(_duration);

            if (_myCG.alpha <= 0f)
            {
                _myCG.alpha = 0f;
                _transition_in = false;

                if (_suite)
                {
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Transition"));
                }
            }
        }

        
        if (_transition_out)
        {
            FadeOut(_duration);

            if (_myCG.alpha >= 1f)
            {
                _myCG.alpha = 1f;
                _transition_out = false;

                if (_suite)
                {
                    StartCoroutine(GameObject.Find("Manager_" + _numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(_pause, "Transition"));
                }
            }
        }
    }

    public void TransitionFadeIn(float duration = 0, bool fadein = true, bool suite = false, float pause = 0, int numCutscene = 0)
    {
        _numCutscene = numCutscene;
        _suite = suite;
        _pause = pause;

        // A fade-in starts fully covered at alpha 1 and uncovers to 0. The other direction starts
        // clear and covers to 1.
        if (fadein)
        {
            _transition_in = true;
            _myCG.alpha = 1f;
        }
        else
        {
            _transition_out = true;
            _myCG.alpha = 0f;
        }
        _duration = duration;
    }

    private void FadeIn(float value)
    {
        value = calculAjout(value);
        _myCG.alpha -= value;
    }
    private void FadeOut(float value)
    {
        value = calculAjout(value);
        _myCG.alpha += value;
    }

    /// <summary>
    /// Assumes a 0.02 s fixed timestep: a duration of 0.5 gives 0.04 per tick, which is 25 ticks.
    /// The default duration of 0 makes the step infinite, so the fade ends on the first tick.
    /// </summary>
    private float calculAjout(float duration)
    {
        return 0.02f / duration;
    }

    [System.Serializable]
    public class TransitionCameraData : ActionCinematic
    {
        public float _duration;
        public bool _fadein;

        public TransitionCameraData(int numCutscene =0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<TransitionCamera>().TransitionFadeIn(_duration, _fadein, _suite, _pause, _numCutscene);
        }
    }
}
