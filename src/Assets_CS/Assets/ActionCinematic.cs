using UnityEngine;

/// <summary>
/// The Cinematic Action class
/// Represent an action doing by a script.
/// Its a mother class for child action class. 
/// </summary>
[System.Serializable]
public class ActionCinematic {
	
	public int _numCutscene;
	
	public GameObject _cible;
	
	// order of the action
	public int _ordre;
	
	// Index for the classe rithm of a child action class
	public int _index;
	
	// Index for the sort
	public int _indexTri;
	
	// Duration before te next action (_suite)
	public float _pause;
	
	public string _type;

	// Name = type+numér
	public string _name;

	public string _info;
	
	// bool for launch immediately the next action
	public bool _suite;

	// bool for hide in the element < hierarchy>
	public bool _hide;

	// bool for triggering the action
	public bool _trigger;

	// Constructor with default values
	public ActionCinematic (int numCutscene =0) {
		_numCutscene = numCutscene;
		_cible = null;
		_ordre = 0;
		_suite = false;
		_hide = false;
		_pause = 0;
		_trigger = false;
		_info = string.Empty;
	}

	// This method set the variables
	public void SetVariables (string type, int index, int num) {
		_type = type; 
		_index = index;
		_name = type + num.ToString (); 
	}

	// This method update the name of the child class ( can be use when the order is changing )
	public void UpdateName (int num) {
		_name = _type + num.ToString ();
	}

	// Action launch when the script call it
	public virtual void Launch () {
		return;
	}
	
}
