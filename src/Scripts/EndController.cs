/*
 * Runs the end screen. Start applies the saved language before filling the texts, because the
 * texts are read in the active language. The validate key or a click returns to the main menu.
 */
using UnityEngine;
using SmartLocalization;

public class EndController : MonoBehaviour {

	public  UnityEngine.UI.Text[] texts;

	private string endMenu_congrats;
	private string pauseMenu_main;


	void Start () {
		Cursor.visible = true;

		LanguageManager.Instance.ChangeLanguage(DataControl.control.languageCode);
		setTexts();

		texts[1].color = Color.yellow;
	}
	
	public void OnClick()
	{
		Application.LoadLevel("main_Menu");
	}

	public void setTexts(){

		// F3 gives three decimals, so a total time of 12.3456 shows as 12.346.
		texts[0].text = string.Format(LanguageManager.Instance.GetTextValue("endMenu_congrats"),DataControl.control.totaTime.ToString("F3"));
		texts[1].text = LanguageManager.Instance.GetTextValue("endMenu_restart");

	}

	void Update () {
		if(InputManager.instance.validateKey)
		OnClick();
	}
}
