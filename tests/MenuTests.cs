/*
 * Builds the language menu and the end screen by hand, then drives them with key presses and
 * direct calls, as a player would. Menu assembles sound, an event system, a fading camera, and a
 * ChangeLanguage with three texts and two buttons whose SelectTrigger passes the selection on to
 * ChangeLanguage.OnSelect. Any saved progress is written before the first frame runs Start. The
 * tests check the language, the text colours and strings, which music plays and from what time,
 * and which scene loads after the fade or after Enter on the end screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	// Le déclencheur d'un bouton du menu, comme réglé dans l'éditeur : choisi → ChangeLanguage.OnSelect(valeur).
	public class SelectTrigger : MonoBehaviour, ISelectHandler {
		/// <summary>
		/// value is 0 on the English button and 1 on Francais, as Button sets them.
		/// </summary>
		public ChangeLanguage menu;
		public int value;
		public void OnSelect(BaseEventData eventData) { menu.OnSelect(value); }
	}

	/// <summary>
	/// Makes a named object, adds T with the optional setter, activates it and returns the
	/// component.
	/// </summary>
	static T On<T>(string name, System.Action<T> set = null, Transform parent = null) where T : Component {
		T c = Level.Add(Level.Make(name, 0, 0, parent), set);
		c.gameObject.SetActive(true);
		return c;
	}

	// La scène du menu des langues ; une partie sauvée (niveau, phase) l'a été avant son Start.
	static ChangeLanguage Menu(string savedLevel = null, int savedPhase = 0) {
		Scene.New();
		On<SoundControl>("SoundControl", s => { s.volumeFX = 1; s.volumeMusic = 0.8f; });
		On<SoundScript>("SoundScript");
		On<EventSystem>("EventSystem");
		CanvasGroup group = On<CanvasGroup>("Fondu", g => g.alpha = 0);
		GameObject cam = Level.Make("Main Camera", 0, 0, null, "MainCamera");
		Level.Add<Camera>(cam);
		// The camera's TransitionCamera gets the Fondu group, whose alpha starts at 0 and is
		// expected to reach 1 when a choice is confirmed.
		Level.Add<TransitionCamera>(cam, t => t._myCG = group);
		cam.SetActive(true);
		GameObject go = Level.Make("Menu");
		Text[] texts = new Text[3];
		for (int i = 0; i < 3; i++) texts[i] = On<Text>("Text" + i, null, go.transform);
		ChangeLanguage menu = Level.Add<ChangeLanguage>(go, m => { m.texts = texts; m.buttonAng = Button(go, "English", 0); m.buttonFR = Button(go, "Francais", 1); });
		go.SetActive(true);
		DataControl data = Level.Data();
		// The save holds the given level and phase, and then the phase is reset to 0 in memory. A
		// phase read back later therefore shows that the menu reloaded the save.
		if (savedLevel != null) { data.nomLevel = savedLevel; data.phase = savedPhase; data.Save(); data.phase = 0; }
		// After saving, the current level name is set to the menu's own.
		data.nomLevel = "MenuLangue";
		// Start runs in this first frame.
		Host.Frame();
		return menu;
	}

	static GameObject Button(GameObject menu, string name, int value) {
		return On<SelectTrigger>(name, t => { t.menu = menu.GetComponent<ChangeLanguage>(); t.value = value; }, menu.transform).gameObject;
	}

	static AudioSource Music(string name) { return SoundScript.instance.tabMusics[name].GetComponent<AudioSource>(); }

	[Fact]
	public void LanguageMenuSwitchesLanguagesThenFadesIntoTheFirstRoom() {
		ChangeLanguage menu = Menu();
		Text[] t = menu.texts;
		Assert.Equal("en", SmartLocalization.LanguageManager.Instance.CurrentLanguage);
		Assert.Equal(Color.yellow, t[0].color);
		Assert.Equal("Fullscreen: press Alt+Enter to play windowed", t[2].text);
		Assert.Equal(new[] { "Venn Theme", "Home_radio", "Home" }, SoundScript.instance.tabMusics.Keys);
		Host.Press(KeyCode.RightArrow);
		Host.Frame();
		Assert.Equal("fr", SmartLocalization.LanguageManager.Instance.CurrentLanguage);
		Assert.Equal("fr", DataControl.control.languageCode);
		Assert.Equal(new[] { Color.white, Color.yellow }, new[] { t[0].color, t[1].color });
		Assert.Equal("Plein écran : appuie sur Alt+Entrée pour jouer en fenêtre", t[2].text);
		menu.OnHighlighted(0);
		Assert.Equal(("en", Color.yellow), (DataControl.control.languageCode, t[0].color));
		Host.Press(KeyCode.Space);
		Host.Frame();
		Assert.Equal(1, GameObject.Find("Fondu").GetComponent<CanvasGroup>().alpha);
		Host.Run(0.2f);
		Assert.True(Music("Home").isPlaying);
		Host.Run(0.5f);
		Assert.Equal("chambre_beginning", SceneManager.GetActiveScene().name);
	}

	// La phase et le niveau sauvés choisissent la scène et sa musique.
	[Theory]
	[InlineData("level1_4", 0, "level1_4", "wind", 0)]
	[InlineData("level2_1", 0, "level2_1", "warmup", 0)]
	[InlineData("chambre_trogoglux", 1, "chambre_trogoglux", "Home_radio", 20)]
	[InlineData("chambre", 2, "chambre", "Home_radio", 20)]
	public void SavedProgressChoosesTheSceneAndItsMusic(string saved, int phase, string scene, string music, float from) {
		ChangeLanguage menu = Menu(saved, phase);
		Assert.Equal(phase, DataControl.control.phase);
		menu.OnClick(0);
		Host.Run(0.2f);
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		Assert.True(Music(music).isPlaying);
		// Levels start their music at 0; the chambre rooms at phase 1 or 2 start Home_radio at 20.
		Assert.Equal(from, Music(music).time);
	}

	[Fact]
	public void EndScreenShowsTheTotalTimeAndEnterGoesToTheMainMenu() {
		Scene.New();
		On<InputManager>("InputManager");
		DataControl data = Level.Data();
		data.languageCode = "fr";
		// 123.4567 is expected to appear rounded to three decimals, as 123.457, in French.
		data.totaTime = 123.4567f;
		GameObject go = Level.Make("End");
		Text[] texts = { On<Text>("Congrats", null, go.transform), On<Text>("Restart", null, go.transform) };
		Level.Add<EndController>(go, e => e.texts = texts);
		go.SetActive(true);
		Host.Frame();
		Assert.Equal("Bravo ! Tu as fini vridniX en 123.457 secondes.", texts[0].text);
		Assert.Equal("Appuie sur Entrée pour revenir au menu principal", texts[1].text);
		Assert.Equal(Color.yellow, texts[1].color);
		Host.Press(KeyCode.Return);
		Host.Frame();
		Assert.Equal("main_Menu", SceneManager.GetActiveScene().name);
	}
}
