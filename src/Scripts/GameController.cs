using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameController : MonoBehaviour {

	// Les statiques survivent au chargement d'une scene : remis a false dans Start
	public static bool rotationNow = false;
	public static bool end = false;
	public static bool echap = false;

	public int numMonde;
	public bool echapOK;
	public int typeEnd;
	public string nextLevel;
	public float waitDeath;

	private bool charaIsDead = false;
	private bool chambre = false;
	private bool fakeExit = false;

	// Use this for initialization
	void Start () {
		rotationNow = false;
		end = false;
		echap = false;
		Time.timeScale = 1;
	}

	void Update () {
		if(echapOK && InputManager.instance.escapeKey){ // pause / reprise
			echap = !echap;
			Time.timeScale = echap ? 0 : 1;
		}
		if(!end && !echap){
			DataControl.control.totaTime += Time.deltaTime;
		}
	}

	// Fin du niveau, une seule fois : le perso joue sa propre fin (mort ou sortie)
	private void EndLevel(){
		if(!end){
			end = true;
			GameObject character = Bibliotheque.bibliotheque["character"];
			if(character.GetComponent<CharacterSecondScript>() != null){ // le perso peut avoir le second controleur
				character.GetComponent<CharacterSecondScript>().setIsEnded(true);
			} else {
				character.GetComponent<CharacterControllerScript>().setIsEnded(true);
			}
			if(charaIsDead){
				StartCoroutine(TryAgain());
			} else {
				StartCoroutine(NextLevel(character));
			}
		}
	}

	// Apres l'animation de mort, on recharge la scene
	private IEnumerator TryAgain(){
		yield return new WaitForSeconds(waitDeath);
		TryAgainScript.instance.alreadyDead = true;
		DataControl.control.nbDeath++;
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	// Une fois le perso aspire par la sortie, on sauvegarde et on charge la scene suivante
	private IEnumerator NextLevel(GameObject character){
		while(character != null){
			yield return null;
		}
		if(!fakeExit){
			TryAgainScript.instance.alreadyDead = false;
			if(!chambre){
				DataControl.control.nomLevel = nextLevel;
			}
			DataControl.control.Save();
			SceneManager.LoadScene(DataControl.control.nomLevel);
		}
	}

	public bool getCharaIsDead(){
		return charaIsDead;
	}

	public void setCharaIsDead(bool value){
		charaIsDead = value;
		if(value){
			EndLevel();
		}
	}

	public void setExitIsTouched(bool value){ // le perso remet false en partant : la fin est deja lancee
		if(value){
			EndLevel();
		}
	}

	public Vector3 getPosExit(){
		return GameObject.FindGameObjectWithTag("Zone_Exit").transform.position;
	}

	public int GetTypeEnd(){
		return typeEnd;
	}

	public bool getEchap(){
		return echap;
	}

	public void setChambre(bool value){
		chambre = value;
	}

	public void setFakeExit(bool value){
		fakeExit = value;
	}
}
