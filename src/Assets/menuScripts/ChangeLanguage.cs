/*
 * Runs a language-choice menu. Start switches to English, highlights the first label, loads saved
 * data, hides and locks the cursor and preloads three music tracks. Arrow keys and highlight
 * callbacks move the selection between the English and French buttons, and OnSelect switches the
 * localization and records the language code in DataControl. Confirming starts FadeScene, which
 * fades the camera and loads a scene chosen from DataControl's saved phase and level name. okClick
 * stops Space from confirming a second time.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ChangeLanguage : MonoBehaviour
{

	private string lang_eng;
	private string lang_fr;
	private string lbl_language;

	public Text[] texts;

    public GameObject buttonAng;
    public GameObject buttonFR;

	int levelUnlocked;
	string date;
	bool first = true;
    bool okClick = true;

    // Use this for initialization
    void Start()
    {
		LanguageManager languageManager = LanguageManager.Instance;
		// The handler is added here and removed in OnDestroy, so the manager does not keep calling
		// a destroyed menu.
		languageManager.OnChangeLanguage += OnChangeLanguage;

		languageManager.ChangeLanguage("en");
		setText();
		texts[0].color = Color.yellow;

		// Load runs before any confirmation can reach FadeScene, which reads phase and nomLevel
		// from DataControl.
		DataControl.control.Load ();
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;



		SoundScript.instance.LoadMusic ("Venn Theme", false,null);
		SoundScript.instance.LoadMusic ("Home_radio", false,null);
		SoundScript.instance.LoadMusic ("Home", false,null);
    }
    
	void OnDestroy()
	{
		if (LanguageManager.HasInstance)
		{
			LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
	}


	// Function that gets triggered when the OnChangeLanguage event gets called
	void OnChangeLanguage(LanguageManager thisLanguageManager)
	{
		lbl_language = thisLanguageManager.GetTextValue("langMenu_lang");
	}

	private void setText(){
		// The third label offers the other display mode: in fullscreen it shows the windowed text,
		// otherwise the fullscreen text.
		if (Screen.fullScreen) {
			texts[2].text = (LanguageManager.Instance.GetTextValue ("langMenu_windowed"));
		} else {
			texts[2].text = (LanguageManager.Instance.GetTextValue ("langMenu_fullscreen"));
		}
	}

	public void OnSelect(int value){
		// The first call plays no move sound, and later calls do.
		if (first) {
			first = false;
		} else {
			SoundScript.instance.PlaySound("move_menu");
		}

		// The chosen language's label turns yellow, the other turns white and texts[2] turns
		// black. Values other than 0 and 1 only refresh texts[2].
		if (value == 0) {
			SmartLocalization.LanguageManager.Instance.ChangeLanguage ("en");
			DataControl.control.languageCode= "en";
			lbl_language = ("Choose a language !");
			texts [0].color = Color.yellow;
			texts [1].color = Color.white;
			texts [2].color = Color.black;
		} else if (value == 1) {
			SmartLocalization.LanguageManager.Instance.ChangeLanguage ("fr");
			DataControl.control.languageCode= "fr";
			lbl_language = ("Choisissez une langue !");
			texts [1].color = Color.yellow;
			texts [0].color = Color.white;
			texts [2].color = Color.black;
		} 


		setText ();
	}

	public void OnClick(int value){
        // okClick is cleared for any value, which blocks further Space confirmations in Update.
        // Only value 0 starts the fade.
        okClick = false;
        SoundScript.instance.PlaySound("validation_menu");
        if (value==0)
		{
			StartCoroutine (FadeScene ());
		}
	}

	IEnumerator FadeScene()
	{
		Camera.main.GetComponent<TransitionCamera> ().TransitionFadeIn (0.1f);
		yield return new WaitForSeconds (0.1f);
		// Phase 0 loads the beginning room when the saved level is MenuLangue or
		// chambre_beginning. Otherwise it loads the saved level, with "wind" music for level1_4
		// and "warmup" for the rest. Phases 1 and 2 load fixed rooms with Home_radio. Any other
		// phase loads nothing and leaves the screen faded.
		switch (DataControl.control.phase) {
		//on lance la musique ici sinon elle se lance trop tot dans 
		//l'autre scene : volume avance trop vite
		case 0 : if (DataControl.control.nomLevel == "MenuLangue"
			|| DataControl.control.nomLevel == "chambre_beginning") {
				SoundScript.instance.LaunchMusic ("Home", 1);
				yield return new WaitForSeconds (0.5f);
				SceneManager.LoadScene ("chambre_beginning");
			} else {
				if (DataControl.control.nomLevel == "level1_4") {
					SoundScript.instance.LaunchMusic ("wind", 1);
				} else {
					SoundScript.instance.LaunchMusic ("warmup", 1);
				}
				SceneManager.LoadScene (DataControl.control.nomLevel);
			}
			break;
		case 1: 
			SoundScript.instance.LaunchMusic ("Home_radio", 1, 20);
			SceneManager.LoadScene ("chambre_trogoglux");
			break;
		case 2:
			SoundScript.instance.LaunchMusic ("Home_radio", 1, 20);
			SceneManager.LoadScene ("chambre");
			break;
		default: break;
		}
	}

    void Update()
    {
        // Right selects French, while Left or Up selects English. Space on either button calls
        // OnClick(0), so both confirm the same way.
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            EventSystem.current.SetSelectedGameObject(buttonFR);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.UpArrow))
        {
            EventSystem.current.SetSelectedGameObject(buttonAng);
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            if (EventSystem.current.currentSelectedGameObject == buttonFR && okClick == true)
            {
                OnClick(0);
            }
            if (EventSystem.current.currentSelectedGameObject == buttonAng && okClick==true)
            {
                OnClick(0);
            }
        }
    }
    public void OnHighlighted(int value)
    {
        // OnSelect also plays the move sound once its first call has passed, so a later hover
        // plays it twice.
        SoundScript.instance.PlaySound("move_menu");
        if (value == 0)
        {
            EventSystem.current.SetSelectedGameObject(buttonAng);
        }
        else if (value == 1)
        {
            EventSystem.current.SetSelectedGameObject(buttonFR);
        }
        OnSelect(value);
    }
}
