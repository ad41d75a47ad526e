/*
 * Checks dialogue in two settings: a cutscene whose group 0 launches dialogue Intro and whose
 * group 1 shows Step1, and in-game talkers whose BullesIG bubble opens when vridniX comes near.
 * Cutscene appends each line k to en.txt under key 1_csIntro_k and builds speakers with Bouche and
 * Visuel animators and a hidden CanvasDialogue bubble. It then lets 0.2 s run so the first line is
 * up. The tests press keys through Key and read which bubble is shown, its text, the Bouche and
 * Visuel parameters and whether the bulles sound plays. Talker builds a walking enemy plus a
 * CanvasBulle for the BullesIG tests.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests {
	// Cinématique 1 : LaunchDialog "Intro" (ordre 0), puis Step1 activé (ordre 1) ; ses lignes écrites en anglais.
	static void Cutscene(params string[] lines) {
		// Lines are appended one per row, so each call to Cutscene adds its lines in order after
		// the file is made.
		string dir = Scene.New();
		for (int k = 0; k < lines.Length; k++)
			File.AppendAllText(Path.Combine(dir, "Localization", "en.txt"), "1_csIntro_" + k + "=" + lines[k] + "\n");
		Managers();
		Speaker("Hoop", "Hoop");
		// Hoop is tagged Hoop and Venn left untagged; both speak through their own bubble.
		Speaker("Venn", "Untagged");
		GameObject scripts = Level.Make("CinematicScripts");
		Level.Add<ActionLaunchDialog>(scripts);
		Level.Add<ActionActivateObject>(scripts).gameObject.SetActive(true);
		GameObject step1 = Level.Make("Step1");
		On<ActionManager>("Actions_1", a => {
			// The data constructors take the cutscene number 1. Group 0 has no _suite here, yet
			// Step1 appears once the line's launchAnim field moves the cutscene on.
			a.listDialog.Add(new ActionLaunchDialog.LaunchDialogData(1) { _ordre = 0, _nameCutsceneDialogue = "Intro" });
			a.listActivateObject.Add(new ActionActivateObject.ActionActivateObjectData(1) { _ordre = 1, _cible = step1, _activate = true });
		});
		GameObject manager = On<CinematicManager>("Manager_1", m => m.numCutscene = 1).gameObject;   // après ses actions
		// nbDialog equals the number of lines written, so the dialogue ends after the last one.
		On<DialogManager>("Dialog_Intro", d => { d.numChapter = 1; d.numCinematic = 1; d.nomDialogue = "Intro"; d.nbDialog = lines.Length; });
		On<StartViaWait>("Start", s => { s._manager = manager; s.timeWait = 0.1f; });
		Level.Data();
		// StartViaWait fires at 0.1 s, and by 0.2 s the first line is showing.
		Host.Run(0.2f);
	}

	/// <summary>
	/// The fields are set through set before the object is activated, then the component is
	/// returned.
	/// </summary>
	static T On<T>(string name, System.Action<T> set = null, Transform parent = null) where T : Component {
		T c = Level.Add(Level.Make(name, 0, 0, parent), set);
		c.gameObject.SetActive(true);
		return c;
	}

	// Son, entrées, TryAgain (pas de caméra qui suive vridniX).
	static void Managers() {
		// FX volume 1 for the bulles sound.
		On<SoundControl>("SoundControl", s => s.volumeFX = 1);
		foreach (System.Type t in new[] { typeof(SoundScript), typeof(InputManager), typeof(TryAgainScript) })
			Level.Make(t.Name).AddComponent(t).gameObject.SetActive(true);
	}

	// Un personnage : [1] la bouche, le dernier l'expression ; sa bulle "CanvasDialogue<nom>" cachée.
	static void Speaker(string name, string tag) {
		GameObject p = Level.Make(name, 0, 0, null, tag);
		// Bouche, then Visuel under the speaker. Part finds them by name, and Visuel, the last
		// child, carries the expression.
		foreach (string part in new[] { "Bouche", "Visuel" }) On<Animator>(part, null, p.transform);
		p.SetActive(true);
		GameObject canvas = Level.Make("CanvasDialogue" + name);
		Level.Add<Canvas>(canvas, c => c.enabled = false);
		// MovingText.DisplayBulle toggles this Canvas.enabled, which Bubble reads.
		Level.Add<MovingText>(canvas);
		On<Text>("Text", null, canvas.transform);
		canvas.SetActive(true);
	}

	static Canvas Bubble(string name) { return GameObject.Find("CanvasDialogue" + name).GetComponent<Canvas>(); }
	static string Said(string name) { return Bubble(name).GetComponentInChildren<Text>().text; }
	static Animator Part(string name, string part) { return GameObject.Find(name).transform.Find(part).GetComponent<Animator>(); }
	/// <summary>
	/// SoundScript creates the bulles object on first play, so before then Find gives null and this
	/// returns false.
	/// </summary>
	static bool Bulles() { GameObject b = GameObject.Find("bulles"); return b != null && b.GetComponent<AudioSource>().isPlaying; }
	/// <summary>
	/// Press, then release over two frames: GetKeyDown sees the key in the first frame, and the
	/// release clears it in the second.
	/// </summary>
	static void Key(KeyCode k) { Host.Press(k); Host.Frame(); Host.Release(k); Host.Frame(); }

	[Fact]
	public void CutsceneDialogueShowsLinesInTurnAndMovesTheCutsceneOn() {
		// The third field sets the expression (2 for Hoop, 3 for Venn) and the fourth launchAnim.
		// The last line's 0.5 in the sixth field lets it time out on its own.
		Cutscene("Hello_Hoop_2_1_0_0_0", "Hi_Venn_3_0_0_0_0", "Bye_Hoop_1_0_1_0.5_0");
		Assert.True(Bubble("Hoop").enabled);
		Assert.Equal("Hello", Said("Hoop"));
		Assert.True(Part("Hoop", "Bouche").GetBool("IsDialog"));
		Assert.Equal(2, Part("Hoop", "Bouche").GetInteger("NumBouche"));
		Assert.Equal(2, Part("Hoop", "Visuel").GetInteger("Expression"));
		Assert.True(Bulles());
		Assert.True(GameObject.Find("Step1") != null);   // launchAnim 1 : la cinématique avance à la ligne
		// After 1.1 s the mouth is back at NumBouche 0, while the bubble waits for a key.
		Host.Run(1.1f);
		Assert.Equal(0, Part("Hoop", "Bouche").GetInteger("NumBouche"));
		Key(KeyCode.Return);
		Assert.True(!Bubble("Hoop").enabled && Bubble("Venn").enabled);
		Assert.Equal("Hi", Said("Venn"));
		Assert.Equal(1, Part("Venn", "Bouche").GetInteger("NumBouche"));
		Assert.Equal(3, Part("Venn", "Visuel").GetInteger("Expression"));
		// Space passes a line as well as Return does.
		Key(KeyCode.Space);
		Assert.Equal("Bye", Said("Hoop"));
		Assert.True(Bubble("Hoop").enabled && !Bubble("Venn").enabled);
		Host.Run(0.6f);   // la ligne minutée passe seule, et c'est la dernière
		Assert.False(Bubble("Hoop").enabled);
		// A key after the last line shows nothing more.
		Key(KeyCode.Return);
		Assert.False(Bubble("Hoop").enabled || Bubble("Venn").enabled);
	}

	// Le septième champ interdit de passer la ligne ; un huitième champ coupe le son "bulles".
	[Theory]
	[InlineData("Hey_Venn_0_0_1_0_0", true, true)]
	[InlineData("Hey_Venn_0_0_1_0_1", false, true)]
	[InlineData("Hey_Venn_0_0_1_0_0_0", true, false)]
	public void LineFieldsRuleTheSoundAndThePass(string line, bool passes, bool sound) {
		Cutscene(line);
		Assert.True(Bubble("Venn").enabled);
		Assert.Equal(sound, Bulles());
		// passes says whether Return hides the bubble. With the seventh field at 1, it stays up.
		Key(KeyCode.Return);
		Assert.Equal(passes, !Bubble("Venn").enabled);
	}

	[Fact]
	public void LaunchAnim2MovesTheCutsceneOnWhenTheLineIsPassed() {
		// Line One has launchAnim 2, so Step1 stays hidden even after 0.5 s until the line is
		// passed.
		Cutscene("One_Venn_0_2_0_0_0", "Two_Venn_0_0_1_0_0");
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("Step1"));
		Key(KeyCode.Return);
		// One more frame for the cutscene to reach group 1.
		Host.Frame();
		Assert.True(GameObject.Find("Step1") != null);
		Assert.Equal("Two", Said("Venn"));
	}

	// Un personnage qui parle quand vridniX passe à 2 de lui ; sa bulle "CanvasBulle" : [1] l'image, son [1] le texte.
	static BullesIG Talker(BullesIG.leType type, float x) {
		// The key DIG_<type>_hi matches the _key hi given to BullesIG below.
		File.AppendAllText(Path.Combine(Application.dataPath, "Localization", "en.txt"), "DIG_" + type + "_hi=Hello you\n");
		GameObject canvas = Level.Make("CanvasBulle");
		Level.Add<Canvas>(canvas, c => c.enabled = false);
		GameObject bulle = Level.Make("Bulle", 0, 0, canvas.transform);
		bulle.AddComponent<RectTransform>().sizeDelta = new Vector2(2, 1);
		bulle.AddComponent<Image>();
		bulle.AddComponent<BoxCollider2D>().isTrigger = true;
		On<Text>("Text", null, bulle.transform);
		bulle.SetActive(true);
		canvas.SetActive(true);
		// Placed on the Enemies layer and tagged Foes, like the enemies the Hoop settings below
		// mask for.
		GameObject c = Level.Make(type.ToString(), x, 0, null, "Foes", Level.Enemies);
		Level.Add<Rigidbody2D>(c);
		Level.Add<BoxCollider2D>(c, b => b.size = new Vector2(0.8f, 0.8f));
		// GroundCheck sits 0.5 below the centre, under the 0.8 box, for the ground checks of both
		// movement scripts.
		foreach (string part in new[] { "Bouche", "Body1", "Body2", "GroundCheck", "Tete", "Visuel" }) Level.Make(part, x, part == "GroundCheck" ? -0.5f : 0, c.transform);
		foreach (Transform t in c.transform) { t.gameObject.SetActive(true); if (t.name == "Bouche" || t.name == "Visuel") t.gameObject.AddComponent<Animator>(); }
		Level.Add<SpriteRenderer>(c.transform.Find("Visuel").gameObject, r => r.localBounds = new Bounds(Vector3.zero, new Vector3(0.8f, 0.8f, 0)));
		Transform check = c.transform.Find("GroundCheck");
		if (type == BullesIG.leType.Hoop) Level.Add<HoopScript>(c, s => {
			s.sens = 1; s.maxSpeed = 2; s.groundCheck = check; s.whatIsGround = 1 << Level.Ground; s.whatIsWall = 1 << Level.Walls; s.whatIsEnemy = 1 << Level.Enemies;
		});
		else {
			Level.Add<Animator>(c);
			Level.Add<BabidabouwiScript>(c, s => { s.sens = 1; s.speed = 2; s.groundCheck = check; s.groundRadius = 0.1f; s.whatIsGround = s.whatIsGroundAhead = 1 << Level.Ground; });
		}
		c.SetActive(true);
		// Range 2 on the player layer: the bubble should open once vridniX is within 2 of the
		// talker.
		return Level.Add<BullesIG>(c, b => { b._key = "hi"; b._type = type; b._range = 2; b._whatIsVridnix = 1 << Level.Player; b._canvasBulle = canvas.GetComponent<Canvas>(); });
	}

	[Fact]
	public void HoopNearVridnixStopsFacesHimSpeaksAndTheBubbleFades() {
		BullesIG talker = null;
		Scene.Level(() => talker = Talker(BullesIG.leType.Hoop, 4));
		Canvas canvas = GameObject.Find("CanvasBulle").GetComponent<Canvas>();
		// The Hoop starts at x 4; after 0.6 s of standing still, vridniX is out of range and the
		// bubble stays closed.
		Host.Run(0.6f);
		Assert.False(canvas.enabled);
		Host.Press(KeyCode.RightArrow);
		// Up to 200 frames (4 s) after pressing right, until the bubble opens.
		for (int i = 0; i < 200 && !canvas.enabled; i++) Host.Frame();
		Assert.True(canvas.enabled);
		Assert.Equal("Hello you", canvas.GetComponentInChildren<Text>().text);
		Assert.True(Bulles());
		Assert.True(talker.GetComponent<HoopScript>().getImmobile());
		// Scale x -1: the Hoop has turned toward vridniX, who walked up from the left.
		Assert.Equal(-1, talker.transform.localScale.x);
		Assert.Equal(1, Part("Hoop", "Bouche").GetInteger("NumBouche"));
		Host.Run(1.1f);
		Assert.Equal(0, Part("Hoop", "Bouche").GetInteger("NumBouche"));
		// Eight seconds after the line (1.1 s plus 6.9 s) the bubble is still opaque. At 8.5 s it
		// is fading, and by 9.5 s it is gone.
		Host.Run(6.9f);
		Assert.Equal(1, GameObject.Find("Bulle").GetComponent<Image>().color.a);
		Host.Run(0.5f);
		Assert.InRange(GameObject.Find("Bulle").GetComponent<Image>().color.a, 0.1f, 0.9f);
		Host.Run(1f);
		Assert.Null(GameObject.Find("Bulle"));
		// Unity's == reports a destroyed component as null, so the talker went with its bubble.
		Assert.True(talker == null);
	}

	// Tous les types parlent, sauf un Hoop tombé.
	[Theory]
	[InlineData(BullesIG.leType.Babidabouwi, false, true)]
	[InlineData(BullesIG.leType.Hoop, true, false)]
	public void EveryTypeSpeaksButAFallenHoop(BullesIG.leType type, bool fallen, bool speaks) {
		BullesIG talker = null;
		Scene.Level(() => talker = Talker(type, 4));
		// The Hoop is marked fallen before any frame runs.
		if (fallen) talker.GetComponent<HoopScript>().SetFallen(true);
		Host.Run(0.6f);
		Host.Press(KeyCode.RightArrow);
		// 1.5 s after the press: the Babidabouwi's bubble opens in that time, while the fallen
		// Hoop's never does.
		Host.Run(1.5f);
		Assert.Equal(speaks, GameObject.Find("CanvasBulle").GetComponent<Canvas>().enabled);
	}
}
