/*
 * Loads a scene by name as a cutscene step, without signalling completion to the cutscene manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScene : MonoBehaviour {

	string _name;

	[System.Serializable]
	public class ChangeSceneData : ActionCinematic{

		public string _nameScene;
		
		public ChangeSceneData(int numCutscene = 0) : base(0){
			_numCutscene = numCutscene;
		}
		
		public override void Launch() {
			Bibliotheque.bibliotheque["cinematicScripts"].GetComponent<ChangeScene>().ChangeIt(_nameScene);
		}
		
	}

	/// <summary>
	/// Private, yet callable from ChangeSceneData because a nested class can reach its enclosing
	/// class's private members.
	/// </summary>
	void ChangeIt(string name){
		_name = name;
		SceneManager.LoadScene(_name);
	}


}
