/*
 * Switches which camera draws on top by swapping two cameras' depths. Because the change happens
 * at once, the WaitPause chain starts immediately when requested.
 */
using UnityEngine;

public class ChangeCamera : MonoBehaviour
{
    private bool _suite;
    private GameObject _oldCamera;

    public void ChangeCameras(int numCutscene, GameObject oldCamera, GameObject newCamera, bool suite, float pause = 0)
    {
        _suite = suite;

        // A camera with a higher depth renders later, so the new camera at depth 1 draws over the
        // old one at depth 0. No other camera's depth is changed.
        oldCamera.GetComponent<Camera>().depth = 0f;
        newCamera.GetComponent<Camera>().depth = 1f;

        if (_suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + numCutscene).GetComponent<CinematicManager>().WaitPause(pause, "ChangeCam"));
        }
    }

    [System.Serializable]
    public class ChangeCameraData : ActionCinematic
    {
        public GameObject _oldCamera;

        public ChangeCameraData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }
        /// <summary>
        /// Here the inherited target object is the camera to bring forward.
        /// </summary>
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeCamera>().ChangeCameras(_numCutscene, _oldCamera, _cible, _suite, _pause);
        }
    }
}
