// Cutscenes: "Actions_N" holds the actions as the editor fills them, "Manager_N" plays them by order,
// "CinematicScripts" (found through the Bibliotheque) does each action.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds a level, lets frames run through Host at 0.02 s each, then checks what the
/// actions did. The tests expect a group to run when the manager reaches its _ordre, and the
/// manager to move on only through an action with _suite, after that action's _pause.
/// </summary>
public class CinematicTests {
	// Un script de chaque action, et le fondu de TransitionCamera.
	static void Scripts() {
		// Every action component sits on this one object, so all cutscenes in a level share it.
		GameObject s = Level.Make("CinematicScripts");
		foreach (System.Type t in new[] { typeof(ActionWait), typeof(ChangeAnimation), typeof(ChangeScene), typeof(MovePhysical),
			typeof(MoveVennTel), typeof(PlaySound), typeof(ActionActivateObject), typeof(ActionBarreCS), typeof(ActionChangeExpression),
			typeof(ActionChangeGravity), typeof(ActionChangeMusic), typeof(ActionChangeTag), typeof(ActionChangeTransform),
			typeof(ActionChangeVolume), typeof(ActionChangeZ), typeof(ActionEnableControl), typeof(ActionKill), typeof(ActionLaunchDialog),
			typeof(ActionRing), typeof(ActionSlowMotion), typeof(ActionSwitch), typeof(ActionMoveCamera), typeof(CameraShake),
			typeof(CameraZoom), typeof(ChangeCamera), typeof(TransitionCamera), typeof(JumpCharacter), typeof(MoveCharacter) })
			s.AddComponent(t);
		GameObject fondu = Level.Make("Fondu");
		// TransitionCamera fades through this CanvasGroup, and the camera test reads the same
		// alpha back through the Fondu object.
		s.GetComponent<TransitionCamera>()._myCG = Level.Add<CanvasGroup>(fondu);
		fondu.SetActive(true);
		s.SetActive(true);
	}

	// La cinématique n : ses actions rangées par l'éditeur, son manager, et ce qui la lance.
	static GameObject Cutscene(int n, System.Action<ActionManager> fill) {
		// Built once per level: in the once-after-death test, the call for n 2 finds the object
		// made for n 1 and reuses its scripts.
		if (GameObject.Find("CinematicScripts") == null) Scripts();
		GameObject actions = Level.Make("Actions_" + n);
		// The action lists live on the object carrying the cutscene number n, and fill adds the
		// actions before that object is activated.
		Level.Add<ActionManager>(actions, m => { m._numCutscene = n; fill(m); });
		actions.SetActive(true);
		// The manager is made and activated after its actions, the same order DialogTests keeps
		// for Manager_1.
		GameObject manager = Level.Make("Manager_" + n);
		Level.Add<CinematicManager>(manager, c => c.numCutscene = n);
		manager.SetActive(true);
		return manager;
	}

	/// <summary>
	/// Sets the fields every action shares and returns the same object, so a call can sit inside
	/// List.Add. _numCutscene is set to 1. By default an action has no _suite, no _pause and no
	/// target.
	/// </summary>
	static T Act<T>(T a, int ordre, bool suite = false, float pause = 0, GameObject cible = null) where T : ActionCinematic {
		a._numCutscene = 1; a._ordre = ordre; a._suite = suite; a._pause = pause; a._cible = cible;
		return a;
	}

	/// <summary>
	/// Placed at (5, 5) by default and active at once, so GameObject.Find sees it until something
	/// hides it.
	/// </summary>
	static GameObject Thing(string name, float x = 5, float y = 5) {
		GameObject go = Level.Make(name, x, y);
		go.SetActive(true);
		return go;
	}

	// Trois groupes : le 0 attend 0,4 s puis 0,2 s de pause ; le 1 enchaîne tout de suite sur le 2.
	static void ThreeGroups(ActionManager m) {
		// Group 0 hands over through this _suite, after the 0.4 s wait plus the 0.2 s pause, so
		// group 1 starts 0.6 s after the cutscene.
		m.listWait.Add(Act(new ActionWait.WaitData { _time = 0.4f }, 0, true, 0.2f));
		// A belongs to group 0 and should appear as soon as the cutscene starts.
		m.listActivateObject.Add(Act(new ActionActivateObject.ActionActivateObjectData { _activate = true }, 0, false, 0, Thing("A")));
		// B comes with group 1, whose _suite and zero pause lead straight to group 2. B and C's
		// tag therefore change in the same step.
		m.listActivateObject.Add(Act(new ActionActivateObject.ActionActivateObjectData { _activate = true }, 1, true, 0, Thing("B")));
		m.listChangeTag.Add(Act(new ActionChangeTag.ActionChangeTagData { _newTag = "Object" }, 2, false, 0, Thing("C")));
		// A and B are hidden only after creation so that their activation can be seen.
		// GameObject.Find returns null for an inactive object.
		foreach (string n in new[] { "A", "B" }) GameObject.Find(n).SetActive(false);
	}

	/// <summary>
	/// Every start type is tried. StartViaInput runs with each control and its key; ChangeDirection
	/// and Enter both use Return, as InputManager reads changeKey and validateKey from that key.
	/// StartViaTrigger runs after RightArrow moves vridniX, and StartViaWait after 1 s with no key.
	/// </summary>
	[Theory]
	[InlineData("input", StartViaInput.Control.ChangeDirection, KeyCode.Return)]
	[InlineData("input", StartViaInput.Control.Jump, KeyCode.Space)]
	[InlineData("input", StartViaInput.Control.Esc, KeyCode.Escape)]
	[InlineData("input", StartViaInput.Control.Enter, KeyCode.Return)]
	[InlineData("trigger", StartViaInput.Control.Enter, KeyCode.RightArrow)]
	[InlineData("wait", StartViaInput.Control.Enter, KeyCode.None)]
	public void RunnerPlaysGroupsByOrderAfterSuiteAndPause(string start, StartViaInput.Control control, KeyCode key) {
		Scene.Level(() => {
			GameObject manager = Cutscene(1, ThreeGroups);
			if (start == "input") Level.Add<StartViaInput>(Thing("Start"), s => { s._manager = manager; s.myControl = new[] { control }; });
			if (start == "wait") Level.Add<StartViaWait>(Thing("Start"), s => { s._manager = manager; s.timeWait = 1; s.once = true; });
			if (start == "trigger") Level.Add<StartViaTrigger>(Level.Block("Zone", 3, 0, 1, 2, 0, "Untagged", true),
				s => { s._manager = manager; s._cible = GameObject.Find("vridniX"); });
		});
		// With echapOK on, GameController.Update would toggle pause on Escape and set
		// Time.timeScale to 0. Turning it off lets the Esc case start the cutscene without pausing
		// the game.
		GameObject.Find("GameController").GetComponent<GameController>().echapOK = false;
		GameObject c = GameObject.Find("C");
		// After 0.5 s with no key nothing has started yet, and in the wait case timeWait 1 has not
		// run out.
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("A"));
		Host.Press(key);
		// The loop allows at most 50 frames, 1 s at 0.02 s a frame, for the cutscene to start and
		// group 0 to show A.
		for (int i = 0; i < 50 && GameObject.Find("A") == null; i++) Host.Frame();
		Assert.NotNull(GameObject.Find("A"));
		// StartViaWait must fire between 1 s and three frames (0.06 s) later.
		if (start == "wait") Assert.InRange(Time.time, 1, 1.06f);
		// At 0.5 s into the cutscene, group 0's 0.6 s (0.4 s wait plus 0.2 s pause) is not over,
		// so groups 1 and 2 have not run.
		Host.Run(0.5f);
		Assert.Null(GameObject.Find("B"));
		Assert.Equal("Untagged", c.tag);
		// At 0.7 s, past 0.6 s, group 1 has shown B and its _suite has already run group 2, which
		// tags C.
		Host.Run(0.2f);
		Assert.NotNull(GameObject.Find("B"));
		Assert.Equal("Object", c.tag);
	}

	/// <summary>
	/// timeWait 0 starts the cutscene in the first frames. The manager is returned so the call can
	/// wrap Cutscene.
	/// </summary>
	static GameObject StartNow(GameObject manager) {
		Level.Add<StartViaWait>(Thing("Start"), s => { s._manager = manager; s.timeWait = 0; });
		return manager;
	}

	[Fact]
	public void CameraActionsMoveShakeZoomFadeAndSwapDepth() {
		GameObject cam = null, camCS = null;
		Scene.Level(() => {
			cam = GameObject.Find("Main Camera");
			cam.GetComponent<SmoothCamera2D>().activeScroll = false;
			camCS = Thing("CameraCS");
			Level.Add<Camera>(camCS);
			StartNow(Cutscene(1, m => {
				// Six groups chained by _suite with no pause: move, shake, zoom, fade, fade back,
				// then the camera swap.
				m.listMoveCam.Add(Act(new ActionMoveCamera.MoveCameraData { _target = new Vector3(4, 2, -10), _time = 0.5f }, 0, true, 0, cam));
				m.listShake.Add(Act(new CameraShake.ShakeCameraData { _decay = 0.01f, _intensity = 0.1f }, 1, true, 0, cam));
				m.listZoom.Add(Act(new CameraZoom.ZoomCameraData { _distance = 2, _duration = 0.4f, _zoom = true }, 2, true, 0, cam));
				m.listTransition.Add(Act(new TransitionCamera.TransitionCameraData { _duration = 0.2f, _fadein = false }, 3, true));
				m.listTransition.Add(Act(new TransitionCamera.TransitionCameraData { _duration = 0.2f, _fadein = true }, 4, true));
				m.listChangeCam.Add(Act(new ChangeCamera.ChangeCameraData { _oldCamera = cam }, 5, true, 0, camCS));
			}));
		});
		CanvasGroup fondu = GameObject.Find("Fondu").GetComponent<CanvasGroup>();
		// At 0.3 s into a 0.5 s move toward x 4, the camera is expected partway, with x between 1
		// and 3.
		Host.Run(0.3f);
		Assert.InRange(cam.transform.position.x, 1, 3);
		// shake stays 0 until the camera first comes within 0.05 of the target. From then on it
		// keeps the largest distance seen plus 0.001, so it stays above 0 and the latch holds even
		// at d 0. For example, d 0.02 gives 0.021, then d 0.08 gives 0.081. prev starts at 1 for
		// the alpha checks.
		float shake = 0, prev = 1;
		bool up = false, down = false;
		for (int i = 0; i < 120; i++) {
			Host.Frame();
			float d = Vector3.Distance(cam.transform.position, new Vector3(4, 2, -10));
			if (shake > 0 || d < 0.05f) shake = Mathf.Max(shake, d + 0.001f); // arrivée, puis secousse
			// up and down record whether alpha ever rose or fell by more than 0.01 between two
			// frames over the 120 frames (2.4 s).
			up |= fondu.alpha > prev + 0.01f;
			down |= fondu.alpha < prev - 0.01f;
			prev = fondu.alpha;
		}
		Assert.InRange(shake, 0.01f, 0.3f);
		// Compared to three decimal places after the zoom of _distance 2.
		Assert.Equal(3, cam.GetComponent<Camera>().orthographicSize, 3);
		// The _fadein false transition is expected to raise alpha and the _fadein true one to
		// bring it back, ending at 0.
		Assert.True(up && down && fondu.alpha == 0);
		// ChangeCamera is expected to leave the old camera at depth 0 and put its target, camCS,
		// at depth 1, so camCS draws over it.
		Assert.Equal((0, 1), (cam.GetComponent<Camera>().depth, camCS.GetComponent<Camera>().depth));
	}

	// Un perso de cinématique : [1] la bouche, le dernier descendant porte l'Animator des expressions.
	static GameObject Perso(string name, float x, float y, string tag) {
		// Bouche is made first, so GetComponentsInChildren lists it at [1] after the root at [0],
		// and Visuel comes last. LaunchAnimTrog and Anim below pick that last entry for the
		// expression.
		GameObject p = Level.Make(name, x, y, null, tag);
		Level.Add<Rigidbody2D>(p);
		Level.Add<BoxCollider2D>(p, c => c.size = new Vector2(0.8f, 1));
		Level.Add<Animator>(Level.Make("Bouche", x, y, p.transform)).gameObject.SetActive(true);
		Level.Add<Animator>(Level.Make("Visuel", x, y, p.transform)).gameObject.SetActive(true);
		p.SetActive(true);
		return p;
	}

	[Fact]
	public void ObjectAndCharacterActionsDoTheirPart() {
		GameObject v = null, venn = null, tel = null, hoop = null, caisse = null, porte = null, panneau = null;
		Scene.Level(() => {
			v = GameObject.Find("vridniX");
			venn = Perso("Venn", -4, 0, "NPC");
			tel = Thing("VennTel", -2, -3);
			// The animator is parented to VennTel after creation, and Anim(tel, -1) later checks
			// that it was switched off.
			Level.Add<Animator>(Thing("Visuel", -2, -3)).transform.parent = tel.transform;
			hoop = Level.Hoop(6, -0.1f, 1).gameObject;
			hoop.tag = "Hoop";
			hoop.GetComponent<HoopScript>().whatIsEnemy = 0; // seul : sa vérification d'ennemi dessous le trouverait lui-même
			caisse = Perso("Caisse", 2, 4, "Untagged");
			porte = Thing("Porte");
			panneau = Thing("Panneau");
			Level.Add<Animator>(panneau);
			StartNow(Cutscene(1, m => {
				// The first group-0 action has _suite with no pause, so group 1 follows at once.
				// The other group-0 actions are checked three frames (0.06 s) in.
				m.listEnableControl.Add(Act(new ActionEnableControl.EnableControlData { _enable = false }, 0, true, 0, v));
				m.listActivateObject.Add(Act(new ActionActivateObject.ActionActivateObjectData { _activate = false }, 0, false, 0, porte));
				m.listChangeAnimation.Add(Act(new ChangeAnimation.ChangeAnimationData { _numAnim = 3, _oneShot = true }, 0, false, 0, panneau));
				m.listChangeExpression.Add(Act(new ActionChangeExpression.ActionChangeExpressionData { _numExp = 2 }, 0, false, 0, venn));
				m.listChangeGravity.Add(Act(new ActionChangeGravity.ChangeGravityData { _gravity = 0 }, 0, false, 0, caisse));
				m.listChangeTag.Add(Act(new ActionChangeTag.ActionChangeTagData { _newTag = "Object" }, 0, false, 0, caisse));
				// The assertions expect _typeTransform 2 to set localScale and _typeTransform 1 to
				// set the rotation.
				m.listChangeTransform.Add(Act(new ActionChangeTransform.ActionChangeTransformData { _typeTransform = 2, _newTransform = new Vector3(2, 2, 1) }, 0, false, 0, caisse));
				m.listChangeTransform.Add(Act(new ActionChangeTransform.ActionChangeTransformData { _typeTransform = 1, _newTransform = new Vector3(0, 0, 90) }, 0, false, 0, caisse));
				m.listChangeZ.Add(Act(new ActionChangeZ.ChangeZData { _z = 3 }, 0, false, 0, caisse));
				// vridniX's jump carries _suite with a 1 s pause, so group 2 begins about 1 s
				// after group 1.
				m.listJumpCharacter.Add(Act(new JumpCharacter.JumpCharacterData { _jumpForce = 550 }, 1, true, 1, v));
				m.listJumpCharacter.Add(Act(new JumpCharacter.JumpCharacterData { _jumpForce = 300 }, 1, false, 0, venn));
				m.listMovePhysics.Add(Act(new MovePhysical.MovePhysicalData { _target = new Vector2(6, 4), _forceX = 50, _rotation = 10 }, 1, false, 0, caisse));
				m.listMoveCharacter.Add(Act(new MoveCharacter.MoveCharacterData { _speed = 3, _sens = 1 }, 2, false, 0, v));
				// The Hoop's move holds the _suite of group 2, with a 0.5 s pause before group 3.
				m.listMoveCharacter.Add(Act(new MoveCharacter.MoveCharacterData { _speed = 1, _sens = -1 }, 2, true, 0.5f, hoop)); // le Hoop mène au groupe 3
				m.listMoveCharacter.Add(Act(new MoveCharacter.MoveCharacterData { _speed = 2, _sens = -1 }, 2, false, 0, venn));
				// Groups 3 and 4 bring VennTel in and out, and their _suite leads on to group 5,
				// which removes the crate and gives control back.
				m.listMoveVenn.Add(Act(new MoveVennTel.MoveVennData { _comeIn = true }, 3, true));
				m.listMoveVenn.Add(Act(new MoveVennTel.MoveVennData { _comeIn = false }, 4, true));
				m.listKill.Add(Act(new ActionKill.KillData(), 5, false, 0, caisse));
				m.listEnableControl.Add(Act(new ActionEnableControl.EnableControlData { _enable = true }, 5, false, 0, v));
			}));
			// MoveVennTel takes its target from the scripts component, not from the action data,
			// so it is set here.
			GameObject.Find("CinematicScripts").GetComponent<MoveVennTel>()._cible = tel;
		});
		CharacterControllerScript chara = v.GetComponent<CharacterControllerScript>();
		// k -1 picks the last Transform returned, the root being [0]. For venn, 1 is Bouche and -1
		// is Visuel.
		Animator Anim(GameObject go, int k) { Transform[] t = go.GetComponentsInChildren<Transform>(); return t[k < 0 ? t.Length - 1 : k].GetComponent<Animator>(); }
		Host.Run(0.06f);
		Assert.False(chara.controlOK || porte.activeSelf);
		Assert.Equal(3, panneau.GetComponent<Animator>().GetInteger("NumAnimScenario"));
		Assert.Equal((2, true), (Anim(venn, -1).GetInteger("Expression"), Anim(venn, 1).GetBool("IsDialog")));
		Assert.Equal(("Object", 0f), (caisse.tag, caisse.GetComponent<Rigidbody2D>().gravityScale));
		// The angle is rounded because eulerAngles comes back from a rotation and may not be
		// exactly 90.
		Assert.Equal((new Vector3(2, 2, 1), 3f, 90f), (caisse.transform.localScale, caisse.transform.position.z, Mathf.Round(caisse.transform.eulerAngles.z)));
		// At 0.26 s the one-shot animation is expected to be back at -1, with both jumps and the
		// crate's push under way.
		Host.Run(0.2f);
		Assert.Equal(-1, panneau.GetComponent<Animator>().GetInteger("NumAnimScenario"));
		Assert.True(v.transform.position.y > 1 && venn.transform.position.y > 0.3f);
		Assert.True(caisse.GetComponent<Rigidbody2D>().velocity.x > 3 && caisse.GetComponent<Rigidbody2D>().angularVelocity > 0);
		// At 1.46 s group 2 has run for about 0.4 s: the Hoop has turned left at speed 1 and Venn
		// walks left at 2.
		Host.Run(1.2f);
		Assert.Equal((-1, -1f, -1f), (hoop.GetComponent<HoopScript>().sens, hoop.transform.localScale.x, hoop.GetComponent<Rigidbody2D>().velocity.x));
		Assert.Equal(-2, venn.GetComponent<Rigidbody2D>().velocity.x);
		float telHaut = -3;
		// 100 frames (2 s) let VennTel rise and go back. telHaut keeps the highest y reached,
		// expected between -1 and 0.
		for (int i = 0; i < 100; i++) {
			Host.Frame();
			telHaut = Mathf.Max(telHaut, tel.transform.position.y);
		}
		Assert.InRange(telHaut, -1, 0);
		Assert.True(tel.transform.position.y < -2.8f && !Anim(tel, -1).enabled);
		// ActionKill destroyed the crate, so Unity's == reports it as null. Control is back and
		// vridniX has walked right.
		Assert.True(caisse == null && chara.controlOK && v.transform.position.x > 0.5f);
	}

	/// <summary>
	/// SoundScript names each source's GameObject after its key, so a sound or music can be found
	/// by that name.
	/// </summary>
	static AudioSource Source(string key) { return GameObject.Find(key).GetComponent<AudioSource>(); }

	/// <summary>
	/// Return and Space must both pick up the ringing phone.
	/// </summary>
	[Theory]
	[InlineData(KeyCode.Return)]
	[InlineData(KeyCode.Space)]
	public void SoundAndSceneActionsRingUntilPickedUp(KeyCode pickUp) {
		GameObject barres = null;
		Scene.Level(() => {
			barres = Thing("BarresCS");
			Level.Add<Animator>(barres);
			Level.Add<BarreCSScript>(barres);
			StartNow(Cutscene(1, m => {
				// In group 0 only the slow motion has _suite, and it moves on after a 0.2 s pause.
				m.listBarreCS.Add(Act(new ActionBarreCS.ActionBarreCSData { _apparition = true }, 0));
				m.listChangeVolume.Add(Act(new ActionChangeVolume.ChangeVolumeData { _isMusic = true, _newVolume = 0.5f }, 0));
				m.listChangeVolume.Add(Act(new ActionChangeVolume.ChangeVolumeData { _isMusic = false, _newVolume = 0.5f }, 0));
				m.listChangeMusic.Add(Act(new ActionChangeMusic.ChangeMusicData { _oldMusic = "", _newMusic = "theme", _startTime = 12 }, 0));
				m.listPlaySound.Add(Act(new PlaySound.PlaySoundData { _keySound = "porte", _volume = 1 }, 0));
				// One key goes through switch types 0, 1 and 2. The assertions expect false after
				// type 0, true after type 1, and the key gone after type 2.
				m.listSwitch.Add(Act(new ActionSwitch.ActionSwitchData { _typeSwitch = 0, _key = "cs_porte" }, 0));
				m.listSlowMotion.Add(Act(new ActionSlowMotion.ActionSlowMotionData { _timeSlow = 0.5f }, 0, true, 0.2f));
				m.listSwitch.Add(Act(new ActionSwitch.ActionSwitchData { _typeSwitch = 1, _key = "cs_porte", _activate = true }, 1));
				m.listPlaySound.Add(Act(new PlaySound.PlaySoundData { _keySound = "porte", _volume = 0 }, 1));
				m.listChangeMusic.Add(Act(new ActionChangeMusic.ChangeMusicData { _oldMusic = "theme", _newMusic = "theme_radio", _filterRadio = true, _fadeTime = 0.2f }, 1));
				// The ring has _suite, yet group 2 only runs once the phone is picked up: the bars
				// are still up 1.3 s later.
				m.listRing.Add(Act(new ActionRing.RingData(), 1, true, 0, GameObject.Find("Main Camera")));
				m.listSwitch.Add(Act(new ActionSwitch.ActionSwitchData { _typeSwitch = 2, _key = "cs_porte" }, 2));
				m.listSlowMotion.Add(Act(new ActionSlowMotion.ActionSlowMotionData { _timeSlow = 1 }, 2));
				m.listBarreCS.Add(Act(new ActionBarreCS.ActionBarreCSData { _apparition = false }, 2));
				// Group 2's 0.5 s wait leads to the scene change of group 3, so 0.6 s after the
				// pick-up the active scene is level2.
				m.listWait.Add(Act(new ActionWait.WaitData { _time = 0.5f }, 2, true));
				m.listChangeScene.Add(Act(new ChangeScene.ChangeSceneData { _nameScene = "level2" }, 3));
			}));
		});
		// At 0.1 s group 0 has run and the game runs at half speed.
		Host.Run(0.1f);
		Assert.True(barres.GetComponent<Animator>().GetBool("Apparition") && Source("porte").isPlaying);
		Assert.Equal((true, 0.4f, 12f), (Source("theme").isPlaying, Source("theme").volume, Source("theme").time));
		Assert.Equal((false, 0.5f), (SwitchController.interrupteurs["cs_porte"], Time.timeScale));
		Host.Run(1.3f);
		Assert.True(SwitchController.interrupteurs["cs_porte"] && !Source("porte").isPlaying && !Source("theme").isPlaying);
		Assert.Equal((true, 12f), (Source("theme_radio").isPlaying, Source("theme_radio").time));
		// The ringtone is expected at 0.5, the FX volume group 0 set.
		Assert.Equal((true, 0.5f), (Source("ringtone").isPlaying, Source("ringtone").volume));
		Assert.True(barres.GetComponent<Animator>().GetBool("Apparition"));
		Host.Press(pickUp);
		Host.Run(0.1f);
		// The pick-up ran group 2: ringtone stopped and the type-2 switch removed the key.
		Assert.False(Source("ringtone").isPlaying || SwitchController.interrupteurs.ContainsKey("cs_porte"));
		Assert.False(barres.GetComponent<Animator>().GetBool("Apparition"));
		Assert.Equal(1, Time.timeScale);
		Host.Run(0.6f);
		Assert.Equal("level2", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void GroupWithoutSuiteDoesNotMoveOn() {
		Scene.Level(() => StartNow(Cutscene(1, m => {
			// Neither group-0 action has _suite, so the manager stays on group 0. Three seconds
			// later the camera has reached y 1 but B was never shown.
			m.listWait.Add(Act(new ActionWait.WaitData { _time = 0.2f }, 0));
			m.listMoveCam.Add(Act(new ActionMoveCamera.MoveCameraData { _target = new Vector3(0, 1, -10), _time = 0.2f }, 0, false, 0, Thing("Cam")));
			m.listActivateObject.Add(Act(new ActionActivateObject.ActionActivateObjectData { _activate = true }, 1, false, 0, Thing("B")));
			// B is made inside fill and hidden at once, so its activation would be visible.
			GameObject.Find("B").SetActive(false);
		})));
		Host.Run(3);
		Assert.Equal(1, GameObject.Find("Cam").transform.position.y, 3);
		Assert.Null(GameObject.Find("B"));
	}

	// Deux cinématiques lancées par StartViaWait, l'une "once" : après une mort, la scène rechargée ne rejoue que l'autre.
	[Fact]
	public void StartViaWaitOnceNotAgainAfterDeath() {
		// Scene.New with AddScene, rather than Scene.Level, so the level is loaded by name and
		// TryAgain can reload it.
		Scene.New();
		Host.AddScene("level_cs", () => {
			Level.Managers();
			Level.Block("Sol", 0, -1, 60, 1, Level.Ground);
			Level.VridniX(0, 0);
			for (int n = 1; n <= 2; n++) {
				GameObject a = Thing("A" + n);
				// ActionActivateObjectData() keeps its default _activate, and the test expects A1
				// and A2 hidden within 1 s.
				GameObject manager = Cutscene(n, m => m.listActivateObject.Add(Act(new ActionActivateObject.ActionActivateObjectData(), 0, false, 0, a)));
				// Only cutscene 1 is marked once; both start 0.5 s after the level loads.
				bool once = n == 1;
				Level.Add<StartViaWait>(Thing("Start"), s => { s._manager = manager; s.timeWait = 0.5f; s.once = once; });
			}
			Level.Data();
		});
		SceneManager.LoadScene("level_cs");
		Host.Run(1);
		Assert.Null(GameObject.Find("A1") ?? GameObject.Find("A2"));
		// Goes through EndLevel to the TryAgain coroutine, which after waitDeath sets alreadyDead,
		// counts the death and reloads the active scene by name.
		Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>().setCharaIsDead(true);
		Host.Run(1.2f);
		// TryAgainScript survives the reload through DontDestroyOnLoad, so the flag set before it
		// still reads true.
		Assert.True(TryAgainScript.instance.alreadyDead);
		Host.Run(1);
		// After the reload the once cutscene is skipped and A1 stays visible, while cutscene 2
		// plays again and hides A2.
		Assert.NotNull(GameObject.Find("A1"));
		Assert.Null(GameObject.Find("A2"));
	}
}
