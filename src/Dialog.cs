/*
 * Holds one line of a cutscene dialogue: its text, the name of the speaking character, the
 * expression and animation codes, the auto-advance delay and flags for sound and mouth animation.
 * The int arguments for last and pass are turned into booleans in the constructor.
 */
using UnityEngine;

public class Dialog {

	public bool _last;
	public int _launchAnim;
	public string _content;
	public string _cible;
	public int _expression;
	public float _timeEnd;
	public bool _pass;
	public bool _mouthClosed;
	public bool _sound;


	
	// Constructeur
	public Dialog(string content="", string cible="", int expression=0, int launchAnim=0, int last=0, float timeEnd=0, int pass=0, bool mouthclosed = false, bool sound = true) {
		
		_content = content;
		_cible = cible;
		_expression = expression;
		_launchAnim = launchAnim;
		// Any nonzero value marks this line as the last of its sequence.
		if (last == 0)
        {
			_last = false;
		}
        else
        {
			_last = true;
		}
		// The pass flag is inverted: 0 (the default) lets the player skip the line, and any other
		// value blocks skipping.
		if (pass == 0)
        {
            _pass = true;
		}
        else
        {
			_pass = false;
		}
		_timeEnd = timeEnd;
		_mouthClosed = mouthclosed;
		_sound = sound;

	}

	// Print information about the dialogue

	public void GetInfoDialog() {
		
		Debug.Log("Salut, je suis un dialogue ! Mon content est " + _content + ", ma cible est " + _cible + ", l'expression sera la num " + _expression + ", je suis le dernier ? " + _last + " et je lance une anim ? " + _launchAnim);
		
		return;
		
	}
	
	
}
