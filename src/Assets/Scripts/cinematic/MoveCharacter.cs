using UnityEngine;

/// <summary>
/// Script gérant les mouvements simples des persos (juste avancer).
/// </summary>
public class MoveCharacter : MonoBehaviour {

	private GameObject _cible;
	private float _speed;
	private int _sens;

	/// <summary>
	/// Methode gérant les mouvements de NPC et Hoop
	/// </summary>
	/// <param name="cible">Le GameObject de la cible du mouvement.</param>
	/// <param name="speed">Vitesse du mouvement.</param>
	/// <param name="sens">Sens du mouvement.</param>
	/// <param name="suite">Booléen pour le bouton suite du cinematicManager.</param>
	/// <param name="pause">Durée de la pause avant le prochain mouvement.</param>
	/// <param name="numCutscene">Création d'un numéro de cutscene pour la coroutine d'attente (cf : CinematicManager.cs).</param>
	public void Move(
		GameObject cible = null, 
		float speed = 5.3f, 		
		int sens = 1, 
		bool suite = false, 
		float pause = 0, 
		int numCutscene = 0){

		if(cible.tag == "Player"){
			cible.GetComponent<CharacterControllerScript>().anim.SetBool("Depart", true);
			cible.GetComponent<CharacterControllerScript>().MoveCharacter(sens, speed, true);
			if(suite) 
				StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause (pause, "moveCharac"));
		}

		if(cible.tag == "Hoop"){
			cible.GetComponent<HoopScript>().setImmobile(false);
			cible.GetComponent<HoopScript>().anim.SetBool("Depart", true);
			cible.GetComponent<HoopScript>().Move(sens, speed);
			if( (sens == -1 && cible.transform.localScale.x == 1) ||
				(sens == 1 && cible.transform.localScale.x == -1)){
					cible.GetComponent<HoopScript>().Flip(true);
			}
			if(suite) 
				StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause (pause, "moveCharac"));
		}

		if(cible.name == "Venn" || cible.name == "Mayonez" || cible.name == "Herayin" || cible.name == "Alpha"){
			cible.GetComponent<Rigidbody2D>().velocity = new Vector2(speed * sens, 0);
			if(suite) 
				StartCoroutine(GameObject.Find("Manager_"+numCutscene).GetComponent<CinematicManager>().WaitPause (pause, "moveCharac"));
		}
	}
		

	/// <summary>
	/// Declaration des mouvements en indiquant les variables à utiliser.
	/// </summary>
	/// <param name="numCutscene">Numéro de la cutscene pour la coroutine d'attente.</param>
	/// <param name="speed">Vitesse du mouvement.</param>
	/// <param name="sens">Sens du mouvement.</param>
	[System.Serializable]
	public class MoveCharacterData : ActionCinematic {
		public float  _speed;
		public int _sens;
		public MoveCharacterData (int numCutscene = 0) : base(0) {
			_numCutscene = numCutscene;
		} 
		public override void Launch (){
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<MoveCharacter>().Move(
				_cible,
				_speed,
				_sens,
				_suite,
				_pause,
				_numCutscene);
		}
	}
}
