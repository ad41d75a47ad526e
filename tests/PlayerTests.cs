// The player: run/turn/jump, the end of the level, the second controller, the animation events.
using UnityEngine;
using Xunit;

public class PlayerTests {
	// Les images du backdash (prefabs du perso).
	static GameObject[] Ghosts() {
		// Five empty prefab assets; a backdash instantiates them, so the first one shows up as
		// Fantome0(Clone).
		GameObject[] ghosts = new GameObject[5];
		for (int i = 0; i < 5; i++) { ghosts[i] = new GameObject("Fantome" + i); Host.MakeAsset(ghosts[i]); }
		return ghosts;
	}

	// Une plateforme cassable : [1] les visuels (zone déclencheur du calque Breakable), GetChild(1) le sol dur.
	static Breakable Cassable(float x) {
		// The root sits at (x, -1) with Visuels first and the solid Plateforme second. The
		// children are activated before Breakable is added, and the root is switched on last.
		GameObject root = Level.Make("Cassable", x, -1);
		GameObject visuels = Level.Make("Visuels", x, -1, root.transform, "Untagged", Level.Breakable);
		Level.Add<BoxCollider2D>(visuels, c => { c.size = new Vector2(2, 1.6f); c.isTrigger = true; });
		Level.Add<Animator>(Level.Make("Bloc", x, -1, visuels.transform));
		GameObject sol = Level.Make("Plateforme", x, -1, root.transform, "Untagged", Level.Breakable);
		Level.Add<BoxCollider2D>(sol, c => c.size = new Vector2(2, 1));
		foreach (GameObject g in new[] { visuels, visuels.transform.GetChild(0).gameObject, sol }) g.SetActive(true);
		Breakable breakable = Level.Add<Breakable>(root);
		root.SetActive(true);
		return breakable;
	}

	static CharacterSecondScript Second(float x) {
		// A separate player built from scratch with CharacterSecondScript. Its ground and
		// hard-ground masks both use the Ground layer.
		GameObject v = Level.Make("vridniX", x, 0, null, "Player", Level.Player);
		Level.Add<Rigidbody2D>(v);
		Level.Add<BoxCollider2D>(v, c => c.size = new Vector2(0.8f, 1f));
		Level.Add<Animator>(v);
		// GroundCheck sits 0.5 below the centre, at the bottom of the 1-tall box.
		GameObject check = Level.Make("GroundCheck", x, -0.5f, v.transform);
		check.SetActive(true);
		CharacterSecondScript s = Level.Add<CharacterSecondScript>(v, c => {
			c.speedSol = 5.3f; c.speedPlafond = 6.3f; c.groundCheck = check.transform; c.groundRadius = 0.1f;
			c.whatIsGround = 1 << Level.Ground; c.whatIsSolDur = 1 << Level.Ground;
			c.whatIsWall = 1 << Level.Walls; c.whatIsCeiling = 1 << Level.Ceiling;
			c.lengthRay = 0.5f; c.yRayCeil = 0.5f; c.lengthRayCeil = 0.3f; c.waitEnd = 0.02f;
		});
		v.SetActive(true);
		return s;
	}

	/// <summary>
	/// Distance in the XY plane only.
	/// </summary>
	static float Dist(Transform a, Vector3 b) { return Vector2.Distance(a.position, b); }

	[Fact]
	public void RunsTurnsJumpsFromABreakableAndBackdashesInTheAir() {
		Breakable cassable = null;
		// A breakable block at x 3 lies on the path.
		CharacterControllerScript v = Scene.Level(() => cassable = Cassable(3));
		v.prefabBackdash = Ghosts(); v.prefabBackdashInv = Ghosts();
		Rigidbody2D body = v.GetComponent<Rigidbody2D>();
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		// After 0.5 s the player must be past x 2 and faster than 5.
		Assert.True(v.transform.position.x > 2 && body.velocity.x > 5);
		Host.Press(KeyCode.Space);
		// Jumping from the block breaks it, leaving it unusable with its floor off.
		Host.Run(0.2f);
		Assert.True(v.transform.position.y > 1);
		Assert.False(cassable.GetUsable());
		Assert.False(GameObject.Find("Plateforme").GetComponent<BoxCollider2D>().enabled);
		// Left in mid-air gives a backdash: direction -1, negative velocity, and the first ghost
		// spawned.
		Host.Press(KeyCode.LeftArrow);
		Host.Run(0.1f);
		Assert.Equal(-1, v.getSpeedDirection());
		Assert.True(body.velocity.x < 0);
		Assert.NotNull(GameObject.Find("Fantome0(Clone)"));
		Host.Run(2f);
		Assert.True(v.getIsGrounded());
		// Once grounded, Return sets the player running right above 5, and Left then reverses it.
		Host.Press(KeyCode.Return);
		Host.Run(0.1f);
		Assert.True(v.getSpeedDirection() == 1 && body.velocity.x > 5);
		Host.Press(KeyCode.LeftArrow);
		Host.Run(0.1f);
		Assert.True(v.getSpeedDirection() == -1 && body.velocity.x < -5);
	}

	// vridniX court vers un mur ou un "Obstacles" de même taille (2.5 à 3.5) ; x du demi-tour, x le plus loin.
	static (float turnX, float maxX, CharacterControllerScript v) RunTowards(bool obstacle, bool jump) {
		CharacterControllerScript v = Scene.Level(() => {
			// Both blocks are 1 wide at x 3, spanning 2.5 to 3.5, and 10 tall. The obstacle passes
			// the extra true flag and the Obstacles tag.
			if (obstacle) Level.Block("Obstacle", 3, 4, 1, 10, 0, "Obstacles", true);
			else Level.Block("Mur", 3, 4, 1, 10, Level.Walls);
		});
		// Corps étroit pour les sauts : en l'air le rayon de mur (0,1 depuis 0,4 largeur) n'atteint un mur touché que sous 0,45 de large.
		if (jump) v.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 1f);
		Host.Press(KeyCode.RightArrow);
		// turnX stays NaN if the player never turns within the 50 frames; maxX is the furthest x
		// reached.
		float turnX = float.NaN, maxX = 0;
		for (int i = 0; i < 50; i++) {
			// Space goes at frame 10, so the jump starts mid-run.
			if (jump && i == 10) Host.Press(KeyCode.Space);
			Host.Frame();
			maxX = Mathf.Max(maxX, v.transform.position.x);
			if (float.IsNaN(turnX) && v.getSpeedDirection() == -1) turnX = v.transform.position.x;
		}
		return (turnX, maxX, v);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void OnTheGroundAWallTurnsItAheadAnObstacleOnContact(bool obstacle) {
		var (turnX, maxX, v) = RunTowards(obstacle, false);
		Assert.Equal(-1, v.getSpeedDirection());
		Assert.True(v.transform.position.x < turnX - 1);
		// With a half-width of 0.4, maxX + 0.4 > 2.5 means the player's front reached the block's
		// face at 2.5. That holds only for the obstacle; the wall turns the player first.
		Assert.Equal(obstacle, maxX + 0.4f > 2.5f);
	}

	[Fact]
	public void InTheAirAnObstaclePassesAndAWallHoldsItForAWallJump() {
		var (turnX, maxX, v) = RunTowards(true, true);
		// In the air the obstacle is crossed, past 3.5, with no turn. The wall instead holds the
		// airborne player short of 2.4 without a turn, and Space then wall-jumps it left and
		// upward.
		Assert.True(float.IsNaN(turnX) && maxX > 3.5f);
		(turnX, maxX, v) = RunTowards(false, true);
		Assert.True(float.IsNaN(turnX) && maxX < 2.4f && !v.getIsGrounded());
		float y = v.transform.position.y;
		Host.Press(KeyCode.Space);
		Host.Run(0.1f);
		Assert.Equal(-1, v.getSpeedDirection());
		Assert.True(v.GetComponent<Rigidbody2D>().velocity.x < 0 && v.transform.position.y > y);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void UnderACeilingItHangsAndSpaceDropsIt(bool space) {
		// The ceiling spans x 2 to 14, with its underside at y 1.7.
		CharacterControllerScript v = Scene.Level(() => Level.Block("Plafond", 8, 2.2f, 12, 1, Level.Ceiling));
		Rigidbody2D body = v.GetComponent<Rigidbody2D>();
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.6f);
		Host.Press(KeyCode.Space);
		Host.Run(0.3f);
		// After the jump the player hangs: attached, with gravity 0.
		Assert.True(v.GetIsAttach() && body.gravityScale == 0);
		Vector3 p = v.transform.position;
		if (space) Host.Press(KeyCode.Space);
		Host.Run(0.4f);
		// Without Space it stays attached; with Space it drops more than 0.2. Either way it moves
		// right more than 1.5 within 0.4 s.
		Assert.Equal(!space, v.GetIsAttach());
		Assert.Equal(space, v.transform.position.y < p.y - 0.2f);
		Assert.True(v.transform.position.x > p.x + 1.5f);
	}

	[Fact]
	public void AtTheExitItIsDrawnInShrinksAndIsDestroyedAtADeathMort() {
		CharacterControllerScript v = Scene.Level(() => Level.Exit(4, 0.5f));
		Vector3 exit = GameObject.Find("Zone_Exit").transform.position;
		Host.Press(KeyCode.RightArrow);
		// Frames run until the level is marked ended, at most 100.
		for (int i = 0; i < 100 && !v.getIsEnded(); i++) Host.Frame();
		Host.Run(0.1f);
		float d = Dist(v.transform, exit), scale = v.transform.localScale.y;
		Host.Run(0.4f);
		// Over 0.4 s the player moves at least 0.1 closer to the exit, shrinks and turns; within
		// another 1 s it is destroyed.
		Assert.True(Dist(v.transform, exit) < d - 0.1f && v.transform.localScale.y < scale);
		Assert.NotEqual(0f, v.transform.eulerAngles.z);
		Host.Run(1f);
		Assert.True(v == null);

		// A projectile at x 3 lies on the path, and touching it ends the level as a death.
		v = Scene.Level(() => {
			GameObject p = Level.Make("Projectile", 3, 0);
			Level.Add<Rigidbody2D>(p, r => r.gravityScale = 0);
			Level.Add<BoxCollider2D>(p, c => { c.isTrigger = true; c.size = new Vector2(0.3f, 0.3f); });
			Level.Add<ProjectileScript>(p);
			p.SetActive(true);
		});
		Animator anim = GameObject.Find("Visuel").GetComponent<Animator>();
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.8f);
		Assert.True(v.getIsEnded() && anim.GetBool("Mort"));
		// The player is not destroyed and stays short of x 3.
		Assert.True(v != null && v.transform.position.x < 3);
	}

	[Fact]
	public void SecondControllerRunsTurnsHangsAndIsDrawnIntoTheExit() {
		// Built without Scene.Level: managers, a 60-wide ground, a wall at x 4, a ceiling from -8
		// to -2, the second controller at 0 and an exit at -14.
		Scene.New();
		Level.Managers();
		Level.Block("Sol", 0, -1, 60, 1, Level.Ground);
		Level.Block("Mur", 4, 2, 1, 6, Level.Walls);
		Level.Block("Plafond", -5, 2.2f, 6, 1, Level.Ceiling);
		CharacterSecondScript v = Second(0);
		Level.Exit(-14, 0.5f);
		Level.Data();
		Host.Frame();
		// Sur place, un second saut depuis le sol monte aussi haut que le premier.
		float[] tops = new float[2];
		for (int j = 0; j < 2; j++) {
			Host.Press(KeyCode.Space);
			// Space is held for 10 frames, then 150 frames let the player rise and land; the
			// highest y of each jump is kept.
			for (int i = 0; i < 150; i++) {
				if (i == 10) Host.Release(KeyCode.Space);
				Host.Frame();
				tops[j] = Mathf.Max(tops[j], v.transform.position.y);
			}
		}
		Assert.True(tops[0] > 5 && tops[1] > tops[0] - 0.1f);
		// Return sets the player running right, and it must turn at the wall at x 4 within 1.2 s.
		Host.Press(KeyCode.Return);
		Host.Run(0.4f);
		Assert.True(v.getSpeedDirection() == 1 && v.transform.position.x > 1.5f);
		Host.Run(0.8f);
		Assert.True(v.getSpeedDirection() == -1 && v.transform.position.x < 3);
		while (v.transform.position.x > -3) Host.Frame();
		// Under the ceiling the jump makes the player hang: y steady within 0.1, gravity 0, and
		// still running left faster than 5.
		Host.Press(KeyCode.Space);
		Host.Run(0.3f);
		float y = v.transform.position.y;
		Host.Run(0.3f);
		Assert.True(v.getIsCeiled() && y > 1 && Mathf.Abs(v.transform.position.y - y) < 0.1f);
		Assert.True(v.GetComponent<Rigidbody2D>().gravityScale == 0 && v.GetComponent<Rigidbody2D>().velocity.x < -5);
		// Space drops it by more than 0.2.
		Host.Press(KeyCode.Space);
		Host.Run(0.3f);
		Assert.True(v.transform.position.y < y - 0.2f);
		Vector3 exit = GameObject.Find("GameController").GetComponent<GameController>().getPosExit();
		// The player gets up to 250 frames to reach the exit; then it is drawn in and destroyed
		// within 0.6 s.
		for (int i = 0; i < 250 && !v.getIsEnded(); i++) Host.Frame();
		float d = Dist(v.transform, exit);
		Host.Run(0.1f);
		Assert.True(Dist(v.transform, exit) < d - 0.1f);
		Host.Run(0.5f);
		Assert.True(v == null);
	}

	[Fact]
	public void AnimationEventsPlaySoundsOpenTheMouthMoveTheCutsceneAndSetExpressions() {
		GameObject visage = null, corps = null, anime = null;
		CharacterControllerScript v = Scene.Level(() => {
			// CinematicScripts holds ActionChangeExpression. Actions_1 lists two expression
			// changes for vridniX: order 0 sets 2 and order 1 sets 4.
			GameObject scripts = Level.Make("CinematicScripts");
			Level.Add<ActionChangeExpression>(scripts);
			scripts.SetActive(true);
			GameObject who = GameObject.Find("vridniX"), actions = Level.Make("Actions_1");
			Level.Add<ActionManager>(actions, a => {
				a.listChangeExpression.Add(new ActionChangeExpression.ActionChangeExpressionData(1) { _cible = who, _ordre = 0, _numExp = 2 });
				a.listChangeExpression.Add(new ActionChangeExpression.ActionChangeExpressionData(1) { _cible = who, _ordre = 1, _numExp = 4 });
			});
			actions.SetActive(true);
			GameObject manager = Level.Make("Manager_1");
			Level.Add<CinematicManager>(manager, m => m.numCutscene = 1);
			// Manager_1 runs cutscene 1 after 0.1 s.
			Level.Add<StartViaWait>(manager, s => { s._manager = manager; s.timeWait = 0.1f; });
			manager.SetActive(true);
			GameObject trog = Level.Make("Trogoglux", 10, 0);
			Level.Add<LaunchAnimTrog>(trog);
			corps = Level.Make("Corps", 10, 0, trog.transform);
			visage = Level.Make("Visage", 10, 0, trog.transform);
			// Anim sits at (2, 5) under Perso at (0, 5), so moving the parent onto the child puts
			// the parent at (2, 5).
			anime = Level.Make("Anim", 2, 5, Level.Make("Perso", 0, 5).transform);
			foreach (GameObject g in new[] { corps, visage, anime }) { Level.Add<Animator>(g); g.SetActive(true); }
			Level.Add<VisuelPersoFunctions>(corps);
			Level.Add<MoveAnimation>(anime);
			trog.SetActive(true);
			anime.transform.parent.gameObject.SetActive(true);
			// The scene's Visuel also gets VisuelPersoFunctions, which the calls below use.
			Level.Add<VisuelPersoFunctions>(GameObject.Find("Visuel"));
		});
		GameObject visuel = GameObject.Find("Visuel");
		VisuelPersoFunctions events = visuel.GetComponent<VisuelPersoFunctions>();
		Animator anim = visuel.GetComponent<Animator>();
		// Sounds are found by name as children of SoundScript, and a frame is run before each
		// check.
		events.playSound("run");
		Host.Frame();
		AudioSource run = SoundScript.instance.transform.Find("run").GetComponent<AudioSource>();
		Assert.True(run.isPlaying);
		events.stopSound("run");
		Host.Frame();
		Assert.False(run.isPlaying);
		// setBouche(1) raises IsDialog on the Bouche animator; DialogueDos(1) then sets
		// NumAnimScenario to 1.
		events.setBouche(1);
		Assert.True(GameObject.Find("Bouche").GetComponent<Animator>().GetBool("IsDialog"));
		events.DialogueDos(1);
		Assert.Equal(1, anim.GetInteger("NumAnimScenario"));

		// After 0.6 s the first action has set expression 2. NextAction(1) moves on to order 1,
		// which sets 4.
		Host.Run(0.6f);
		Assert.Equal(2, anim.GetInteger("Expression"));
		events.NextAction(1);
		Host.Run(0.1f);
		Assert.Equal(4, anim.GetInteger("Expression"));
		events.SetExpression(5);
		Assert.Equal(5, anim.GetInteger("Expression"));
		// On Corps, SetExpression writes to the sibling Visage's animator and leaves Corps at 0.
		corps.GetComponent<VisuelPersoFunctions>().SetExpression(3);
		Assert.Equal(3, visage.GetComponent<Animator>().GetInteger("Expression"));
		Assert.Equal(0, corps.GetComponent<Animator>().GetInteger("Expression"));

		// animationStarted moves Perso to Anim's position, and animationMiddle resets
		// NumAnimScenario to -1.
		anime.GetComponent<MoveAnimation>().animationStarted();
		Assert.Equal(new Vector3(2, 5, 0), anime.transform.parent.position);
		anime.GetComponent<MoveAnimation>().animationMiddle();
		Assert.Equal(-1, anime.GetComponent<Animator>().GetInteger("NumAnimScenario"));
	}
}
