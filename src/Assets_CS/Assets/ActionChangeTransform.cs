using UnityEngine;

public class ActionChangeTransform : MonoBehaviour {

    int _type;
    Vector3 _newVector;
    GameObject _cible;
    public void ApplyNewTransform(GameObject cible, int typeTransform, Vector3 newTransform, bool suite = false, float pause = 0, int numCutscene = 0)
    {
        switch (typeTransform)
        {
            case 0:
                cible.transform.localPosition = newTransform;
                break;
            case 1:
                cible.transform.Rotate(newTransform);
                break;
            case 2:
                cible.transform.localScale = newTransform;
                break;
        }
        if (suite)
        {
            StartCoroutine(GameObject.Find("Manager_" + numCutscene.ToString()).GetComponent<CinematicManager>().WaitPause(pause, "Change Transform"));
        }
    }

    /// <summary>
    /// The Action Change Transform class
    /// Represent the transform change of a game object.
    /// 3 types of transform :
    ///     -0 : position
    ///     -1 : rotation
    ///     -2 : scale
    /// </summary>
    [System.Serializable]
    public class ActionChangeTransformData : ActionCinematic
    {
        
        // the type of transformation to apply
        public int _typeTransform;

        // The new transform to apply
        public Vector3 _newTransform;

        /// <summary>
        /// Construct the Action Change Transform with default info.
        /// </summary>
        /// <param name="numCutscene">Number of the cutscene</param>
        public ActionChangeTransformData(int numCutscene = 0) : base(0)
        {
            _numCutscene = numCutscene;
        }


        /// <summary>
        /// Launch the acion change transform
        /// Call the applying method 'ApplyNewTransform'
        /// </summary>
        public override void Launch()
        {
            Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ActionChangeTransform>().ApplyNewTransform(this._cible, this._typeTransform, this._newTransform, this._suite, this._pause,this._numCutscene);
            return;
        }
    }
    
}
