using UnityEngine;

/// <summary>
/// Script gérant les sauts de NPC et Hoop
/// </summary>
public class JumpCharacter : MonoBehaviour {

	private float _jumpForce;
	private GameObject _cible;

	/// <summary>
	/// Methode gérant les sauts de NPC et Hoop
	/// </summary>
	/// <param name="numCutscene">Numéro de la cutscene pour la coroutine d'attente (cf : CinematicManager.cs).</param>
	/// <param name="cible">Le GameObject de la cible du saut.</param>
	/// <param name="jumpForce">Vélocité du saut.</param>
	/// <param name="suite">Booléen pour le bouton suite du cinematicManager.</param>
	/// <param name="pause">Durée de la pause avant le prochain mouvement.</param>
	public void Jump(int numCutscene, GameObject cible = null, float jumpForce = 0, bool suite = false, float pause = 0){
		_cible = cible;
		_jumpForce = jumpForce;

		if(_cible.tag == "Player"){
			_cible.GetComponent<CharacterControllerScript>().Jump(_jumpForce);
		}
		else if(_cible.tag == "NPC"){
			_cible.GetComponent<Rigidbody2D>().AddForce(new Vector2 (0, jumpForce));
		}


		if(suite)
			StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause (pause, "Jump"));
	}


	/// <summary>
	/// Declaration des mouvements en indiquant les variables à utiliser.
	/// </summary>
	/// <param name="numCutscene">Numéro de la cutscene pour la coroutine d'attente.</param>
	/// <param name="jumpForce">Vélocité du saut.</param>
	[System.Serializable]
	public class JumpCharacterData : ActionCinematic {
		public float  _jumpForce;
		public JumpCharacterData (int numCutscene = 0) : base(0) {
			_numCutscene = numCutscene;
		} 
		public override void Launch (){
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<JumpCharacter>().Jump(
				_numCutscene,
				_cible,
				_jumpForce,
				_suite,
				_pause);
		}
	}
}
