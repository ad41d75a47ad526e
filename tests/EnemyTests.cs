using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Les ennemis : marcheurs, Babidabouwi, rampant, Toutou, fantôme, joués dans un niveau.
public class EnemyTests {
	// Un marcheur : GroundCheck sous son collider ; le Hoop a [1] bouche, [2] [3] corps et son Visuel en dernier.
	static EnemyScript Walker(Type type, float x, float y, int sens, float speed = 2) {
		// Built inactive and activated last, after every part and field is set.
		GameObject w = Level.Make(type.Name, x, y, null, "Foes", Level.Enemies);
		Level.Add<Rigidbody2D>(w);
		Level.Add<BoxCollider2D>(w, c => c.size = new Vector2(0.8f, 0.8f));
		bool hoop = type == typeof(HoopScript);
		if (hoop) foreach (string part in new[] { "Bouche", "Body1", "Body2" }) Level.Make(part, x, y, w.transform).SetActive(true);
		// 0.65 below the centre is 0.25 under the 0.8 collider.
		GameObject check = Level.Make("GroundCheck", x, y - 0.65f, w.transform);
		check.SetActive(true);
		GameObject visual = hoop ? Level.Make("Visuel", x, y, w.transform) : w;
		Level.Add<Animator>(visual);
		Level.Add<SpriteRenderer>(visual, r => r.localBounds = new Bounds(Vector3.zero, new Vector3(0.8f, 0.8f, 0)));
		visual.SetActive(true);
		// dynamic because each type has its own fields; a type lacking one of these members fails
		// when the line runs.
		dynamic s = w.AddComponent(type);
		s.sens = sens; s.maxSpeed = speed; s.groundCheck = check.transform;
		s.whatIsGround = (LayerMask)(1 << Level.Ground); s.whatIsWall = (LayerMask)(1 << Level.Walls); s.whatIsEnemy = (LayerMask)(1 << Level.Enemies);
		// Without this the Hoop would stop every 5 s, as the stop test shows.
		if (hoop) s.stopMarche = false;
		w.SetActive(true);
		return s;
	}

	static Vector2 V(Component c) { return c.GetComponent<Rigidbody2D>().velocity; }
	static bool FailureSound() { GameObject s = GameObject.Find("end_failure"); return s != null && s.GetComponent<AudioSource>().isPlaying; }

	// Plateforme de x -13 à -7 (dessus à 2.5), un mur à gauche, le vide à droite.
	static void Platform() {
		// Spans x -13 to -7, with its top at 2.5.
		Level.Block("Plateforme", -10, 2, 6, 1, Level.Ground);
		Level.Block("Mur", -12.5f, 3.5f, 1, 2, Level.Walls);
	}

	[Theory]
	[InlineData(typeof(HoopScript))]
	[InlineData(typeof(AlphaScript))]
	[InlineData(typeof(CythotekScript))]
	[InlineData(typeof(Enemy1Script))]
	[InlineData(typeof(MegamolonScript))]
	[InlineData(typeof(RouxbotScript))]
	public void WalkersTurnAtAWallAndAtAnEdgeAndRunOnTopOfAnother(Type type) {
		EnemyScript w = null, top = null;
		Scene.Level(() => {
			Platform();
			// A y of 2.9 is the platform top 2.5 plus half the 0.8 collider.
			w = Walker(type, -10, 2.9f, 1);
			// A walker with speed 0 with another stacked 0.8 above; the one on top must run at 4,
			// twice its speed of 2.
			Walker(type, 5, -0.1f, 1, 0);
			top = Walker(type, 5, 0.7f, 1);
		}, 25);
		Host.Frame();
		Assert.Equal(4, V(top).x, 2);
		float min = 0, max = -20;
		int turns = 0, sens = w.sens;
		// 400 frames is 8 s. A y that never changes shows it never walks off the edge.
		for (int i = 0; i < 400; i++) {
			Host.Frame();
			min = Math.Min(min, w.transform.position.x); max = Math.Max(max, w.transform.position.x);
			if (w.sens != sens) { turns++; sens = w.sens; }
			Assert.Equal(2.9f, w.transform.position.y, 1);
		}
		Assert.InRange(min, -11.8f, -11); // le mur à -12
		Assert.InRange(max, -7.8f, -7); // le bord à -7
		Assert.InRange(turns, 3, 4);
	}

	// Posé sur une caisse qui n'est pas du sol : immobile 2 s, il se tourne (pas le Rouxbot, son FixedUpdate est vide).
	[Theory]
	[InlineData(typeof(HoopScript), -1)]
	[InlineData(typeof(AlphaScript), -1)]
	[InlineData(typeof(CythotekScript), -1)]
	[InlineData(typeof(Enemy1Script), -1)]
	[InlineData(typeof(MegamolonScript), -1)]
	[InlineData(typeof(RouxbotScript), 1)]
	public void WalkersUnstickAfterTwoSecondsStill(Type type, int sens) {
		EnemyScript w = null;
		Scene.Level(() => {
			// Layer 0: the block holds it up but does not count as ground.
			Level.Block("Caisse", -10, 0, 2, 1, 0);
			w = Walker(type, -10, 0.9f, 1);
		}, 25);
		Host.Run(1.9f);
		Assert.Equal(1, w.sens);
		Host.Run(0.2f);
		Assert.Equal(sens, w.sens);
	}

	// Hoop (stopMarche, toutes les 5 s) et Alpha (entre 6 et 10 s) s'arrêtent 2 s puis repartent.
	[Theory]
	[InlineData(typeof(HoopScript), 5)]
	[InlineData(typeof(AlphaScript), 6)]
	public void HoopAndAlphaStopForTwoSecondsNowAndThen(Type type, float after) {
		dynamic w = null;
		Scene.Level(() => { w = Walker(type, -20, -0.1f, 1); if (w is HoopScript) w.stopMarche = true; }, 25);
		int moving = 0, still = 0;
		// Stops after the first stop and the restart, or at 12 s. moving counts frames before the
		// stop and still the stopped frames, so 98 to 102 means 2 s.
		for (int i = 0; i < 600 && (still == 0 || V(w).x == 0); i++) {
			Host.Frame();
			if (V(w).x != 0) moving += still == 0 ? 1 : 0;
			else if (++still == 1) Assert.True(w.getImmobile());
		}
		Assert.InRange(moving * 0.02f, after - 0.1f, 10);
		Assert.InRange(still, 98, 102);
		Assert.Equal(2, Math.Abs(V(w).x), 2);
	}

	// Après un tour du niveau (RotationController) le Hoop tombe, corps 2 ; un déclencheur Walls le relève et il repart.
	[Fact]
	public void HoopFallsAfterATurnOfTheLevelAndGetsUpOnWalls() {
		HoopScript h = null;
		Scene.Level(() => {
			// A trigger tagged Walls under the point where the Hoop lands.
			Level.Block("WallColliders", -10, -0.45f, 6, 0.1f, 0, "Walls", true);
			h = (HoopScript)Walker(typeof(HoopScript), -10, 3, 1);
		}, 25);
		h.ChangeBody(true);
		h.SetFallen(true);
		// With inactive children included: [1] Bouche, [2] Body1, [3] Body2.
		Transform[] parts = h.GetComponentsInChildren<Transform>(true);
		Assert.False(parts[2].gameObject.activeSelf);
		Assert.True(parts[3].gameObject.activeSelf);
		Host.Run(0.5f);
		Assert.True(h.GetFallen());
		Host.Run(0.8f);
		Assert.False(h.GetFallen());
		Assert.True(parts[2].gameObject.activeSelf);
		Assert.False(parts[3].gameObject.activeSelf);
		Assert.Equal(2, V(h).x, 2);
	}

	// Le corps du Megamolon tue vridniX qui le touche ; below/belowCeiling suivent vridniX (sous un plafond : belowCeiling).
	[Theory]
	[InlineData(0)]
	[InlineData(Level.Ground)]
	[InlineData(Level.Ceiling)]
	public void MegamolonBodyKillsVridniXAndBelowFollowsHim(int under) {
		MegamolonScript m = null;
		GameController gc = null;
		Scene.Level(() => {
			gc = GameObject.Find("GameController").GetComponent<GameController>();
			if (under != 0) {
				// The Megamolon stands on "Sol haut" (top 1.4, so y 1.8) above vridniX, with the
				// tested layer just beneath it. Only the run on open ground can touch and kill
				// him.
				Level.Block("Dessous", 0, 0.8f, 4, 0.4f, under);
				Level.Block("Sol haut", 0, 1.2f, 4, 0.4f, Level.Ground);
			}
			m = (MegamolonScript)Walker(typeof(MegamolonScript), under != 0 ? 1 : 3, under != 0 ? 1.8f : -0.1f, -1);
			GameObject body = Level.Make("BodyF1", m.transform.position.x, m.transform.position.y, m.transform);
			Level.Add<BoxCollider2D>(body, c => { c.size = new Vector2(0.8f, 0.8f); c.isTrigger = true; });
			Level.Add<BodyF1Script>(body);
			body.SetActive(true);
		});
		Host.Run(0.1f);
		Assert.True(m.below);
		Assert.Equal(under == Level.Ceiling, m.belowCeiling);
		Host.Run(1.5f);
		Assert.Equal(under == 0, gc.getCharaIsDead());
		Assert.Equal(under == 0, FailureSound());
	}

	static BabidabouwiScript Babidabouwi(float x, float y, int sens) {
		GameObject b = Level.Make("Babidabouwi", x, y, null, "Foes", Level.Enemies);
		Level.Add<Rigidbody2D>(b);
		Level.Add<BoxCollider2D>(b, c => c.size = new Vector2(0.8f, 0.8f));
		Level.Add<Animator>(b);
		GameObject check = Level.Make("GroundCheck", x, y - 0.4f, b.transform);
		check.SetActive(true);
		BabidabouwiScript s = Level.Add<BabidabouwiScript>(b, s => {
			s.sens = sens; s.speed = 4; s.groundCheck = check.transform; s.groundRadius = 0.1f; s.lengthRay = 0.3f; s.lengthRayVridniX = 1;
			s.whatIsGround = s.whatIsGroundAhead = s.whatIsSolDur = 1 << Level.Ground; s.whatIsWall = 1 << Level.Walls; s.whatIsVridniX = 1 << Level.Player;
		});
		b.SetActive(true);
		return s;
	}

	// Il court, se tourne au mur et au bord, saute quand vridniX est à sa hauteur devant ou derrière lui ; StopBabidabouwi l'arrête 2 s.
	[Fact]
	public void BabidabouwiRunsTurnsJumpsAndStops() {
		BabidabouwiScript b = null, j = null, k = null;
		// b runs on the platform; j and k start on the ground on either side to be checked for
		// jumping.
		Scene.Level(() => { Platform(); b = Babidabouwi(-10, 2.9f, 1); j = Babidabouwi(-4, -0.1f, 1); k = Babidabouwi(1.5f, -0.1f, 1); });
		float min = 0, max = -20, top = 0, topBehind = 0;
		for (int i = 0; i < 200; i++) {
			Host.Frame();
			min = Math.Min(min, b.transform.position.x); max = Math.Max(max, b.transform.position.x); top = Math.Max(top, j.transform.position.y); topBehind = Math.Max(topBehind, k.transform.position.y);
			Assert.Equal(2.9f, b.transform.position.y, 1);
		}
		Assert.InRange(min, -12, -11);
		Assert.InRange(max, -7.5f, -7);
		Assert.InRange(top, 1, 7);
		Assert.InRange(topBehind, 1, 7);
		while (Math.Abs(b.transform.position.x + 9.5f) > 0.1f) Host.Frame();
		b.StartCoroutine(b.StopBabidabouwi());
		Host.Run(1.9f);
		Assert.Equal(0, V(b).x, 2); // freiné par le sol, il reste là
		Assert.False(b.GetComponent<Animator>().GetBool("Depart"));
		Host.Run(0.2f);
		Assert.InRange(Math.Abs(V(b).x), 3.5f, 4);
	}

	// Un rampant (tag Rampant) sous Category2 : déclencheur sans gravité, ses visages 0-4.
	static Enemy2Script Crawler(float x, float y, int state, int sens) {
		// Every crawler shares one Category2 parent.
		GameObject group = GameObject.Find("Category2") ?? Level.Make("Category2");
		group.SetActive(true);
		GameObject e = Level.Make("enemy2", x, y, group.transform, "Rampant", Level.Enemies);
		Level.Add<Rigidbody2D>(e, r => r.gravityScale = 0);
		Level.Add<BoxCollider2D>(e, c => { c.size = new Vector2(0.4f, 0.4f); c.isTrigger = true; });
		Level.Add<Animator>(e);
		Level.Add<SpriteRenderer>(e);
		Enemy2Script s = Level.Add<Enemy2Script>(e, s => {
			s.state = state; s.sens = sens; s.speed = s.maxSpeed = 2; s.whatIsWall = 1 << Level.Walls;
			s.tabFace = Enumerable.Range(0, 5).Select(k => new Sprite()).ToArray();
		});
		e.SetActive(true);
		return s;
	}

	// Le tour d'un bloc : dessus (1), coin (5), côté droit (2), dessous (3), côté gauche (4), et revient dessus.
	[Fact]
	public void CrawlerGoesRoundABlockThroughItsCornerStates() {
		Enemy2Script c = null;
		// The block spans x -11 to -9 and y 2 to 4, and the crawler starts on top; it must never
		// stray more than 0.3 from the block.
		Scene.Level(() => { Level.Block("Bloc", -10, 3, 2, 2, Level.Walls); c = Crawler(-10, 4.2f, 1, 1); }, 25);
		var states = new System.Collections.Generic.List<int> { c.state };
		for (int i = 0; i < 260; i++) {
			Host.Frame();
			if (c.state != states.Last()) states.Add(c.state);
			Assert.InRange(c.transform.position.x, -11.3f, -8.7f);
			Assert.InRange(c.transform.position.y, 1.7f, 4.3f);
		}
		Assert.Equal(new[] { 1, 5, 2, 5, 3, 5, 4, 5, 1 }, states);
		// The Animator's State always mirrors state.
		Assert.Equal(c.state, c.GetComponent<Animator>().GetInteger("State"));
	}

	// Il fait demi-tour sur un obstacle, tue vridniX qu'il touche, meurt après 1.5 s dans le vide.
	[Fact]
	public void CrawlerTurnsBackOnObstaclesKillsVridniXAndDiesInTheVoid() {
		Enemy2Script a = null, b = null, v = null;
		GameController gc = null;
		Scene.Level(() => {
			gc = GameObject.Find("GameController").GetComponent<GameController>();
			Level.Block("Bloc", -10, 3, 6, 2, Level.Walls);
			// A trigger tagged Obstacles at -9 turns a back, so it stays left of -9.1.
			Level.Block("Obstacle", -9, 4.5f, 0.2f, 1, 0, "Obstacles", true);
			a = Crawler(-10, 4.2f, 1, 1);
			Level.Block("Bordure", -1, -0.6f, 8, 0.2f, Level.Walls);
			b = Crawler(-3, -0.3f, 1, 1);
			// Placed in the void, it is still alive at 1.4 s and gone by 1.9 s.
			v = Crawler(10, 5, 1, 1);
		});
		Host.Run(1.4f);
		Assert.True(v != null);
		Assert.Equal(-1, a.sens);
		Assert.True(gc.getCharaIsDead());
		Assert.True(FailureSound());
		Host.Run(0.5f);
		Assert.True(v == null);
		for (int i = 0; i < 100; i++) {
			Host.Frame();
			Assert.True(a.transform.position.x < -9.1f);
		}
	}

	// Le Toutou : corps sans gravité, solide + déclencheur, [1] sa blessure ; la scène a ses CinematicScripts.
	static FollowerScript Toutou(float x, float y) {
		GameObject cs = Level.Make("CinematicScripts");
		Level.Add<CameraShake>(cs);
		Level.Add<ActionEnableControl>(cs);
		cs.SetActive(true);
		GameObject t = Level.Make("Toutou", x, y, null, "Foes", Level.Enemies);
		Level.Add<Rigidbody2D>(t, r => r.gravityScale = 0);
		Level.Add<BoxCollider2D>(t, c => c.size = new Vector2(0.8f, 0.8f));
		// A second, larger trigger collider alongside the solid one.
		Level.Add<BoxCollider2D>(t, c => { c.size = new Vector2(0.9f, 0.9f); c.isTrigger = true; });
		Level.Add<Animator>(t);
		Level.Add<AudioSource>(t);
		Level.Add<SpriteRenderer>(Level.Make("Blessure", x, y, t.transform)).gameObject.SetActive(true);
		FollowerScript f = Level.Add<FollowerScript>(t, f => {
			f.leader = GameObject.Find("vridniX").transform; f.speed = 150; f.vridnix = 1 << Level.Player;
			f.starter = Level.Make("Starter"); f.starter2 = Level.Make("Starter2"); f.stopper = Level.Make("Stopper");
		});
		t.SetActive(true);
		// Stops the solid collider from pushing vridniX.
		Physics2D.IgnoreLayerCollision(Level.Enemies, Level.Player);
		return f;
	}

	// Il chasse vridniX, bloqué 0.75 s par un mur il file de côté (dessous), et le tue au contact.
	[Fact]
	public void ToutouChasesDashesAsideWhenBlockedAndKillsVridniX() {
		FollowerScript t = null;
		GameController gc = null;
		Scene.Level(() => {
			gc = GameObject.Find("GameController").GetComponent<GameController>();
			Level.Block("Mur", -4, 2.5f, 1, 3, Level.Walls);
			t = Toutou(-8, 2.5f);
		});
		Host.Run(0.9f);
		// Unmoved for the first 0.9 s.
		Assert.Equal(new Vector3(-8, 2.5f), t.transform.position);
		Host.Run(1.2f);
		// The wall's face is at -4.5, and the Toutou's half width is 0.4.
		Assert.Equal(-4.9f, t.transform.position.x, 1); // contre le mur
		Animator a = t.GetComponent<Animator>();
		for (int i = 0; i < 100 && !a.GetBool("Dash"); i++) Host.Frame();
		// The dash starts after about 0.75 s blocked against the wall.
		Assert.InRange(Time.time, 2.8f, 3.3f);
		Host.Frame();
		// It dashes downward, at 3.
		Assert.Equal(-3, V(t).y, 1);
		Host.Run(2);
		Assert.True(gc.getCharaIsDead());
		Assert.True(FailureSound());
	}

	// Trois caisses rapides (d'en haut, vers la gauche, d'en haut) : 3 vies, 2 puis 1, puis la séquence de mort
	// (ralenti, Death, starter, détruit).
	[Fact]
	public void ToutouLosesALifePerFastCrateAndDiesAfterTheThird() {
		FollowerScript t = null;
		Scene.Level(() => t = Toutou(-8, 2.5f), 20);
		Animator a = t.GetComponent<Animator>();
		GameObject starter = t.starter;
		foreach ((int lives, Vector2 v) in new[] { (2, new Vector2(0, -6)), (1, new Vector2(-6, 0)) }) {
			Crate(t, v);
			Host.Run(0.1f);
			Assert.Equal(lives, a.GetInteger("LifePoints"));
			// The gap between crates keeps each one to a single hit.
			Host.Run(1.1f);
		}
		Crate(t, new Vector2(0, -6));
		Host.Run(0.1f);
		// The third crate starts the death sequence: time slowed to 0.2, starter2 shown, and
		// Escape off. After 6 s time is back to 1, Death is set, starter is shown, and the Toutou
		// is destroyed.
		Assert.Equal(0.2f, Time.timeScale);
		Assert.True(t.starter2.activeSelf);
		Assert.False(GameObject.Find("GameController").GetComponent<GameController>().echapOK);
		Host.Run(6);
		Assert.Equal(1, Time.timeScale);
		Assert.True(a.GetBool("Death"));
		Assert.True(starter.activeSelf);
		Assert.True(t == null);
	}

	// Une caisse lancée à la vitesse v, à une unité du Toutou.
	static void Crate(Component t, Vector2 v) {
		// Starts v/6 back along its path: one unit at speed 6, about 1/6 s away.
		GameObject c = Level.Make("caisse", t.transform.position.x - v.x / 6, t.transform.position.y - v.y / 6, null, "Caisse");
		Level.Add<Rigidbody2D>(c, r => r.velocity = v);
		Level.Add<BoxCollider2D>(c, b => { b.size = new Vector2(0.5f, 0.5f); b.isTrigger = true; });
		c.SetActive(true);
		// Destroyed after 0.5 s, so a crate cannot hit twice.
		UnityEngine.Object.Destroy(c, 0.5f);
	}

	// Le fantôme attend le départ de la course, puis repasse par les positions de vridniX (saut compris), en retard.
	[Fact]
	public void GhostFollowsThePathVridniXRanOnceTheRunStarted() {
		GhostScript g = null;
		CharacterControllerScript v = Scene.Level(() => {
			g = Level.Add<GhostScript>(Level.Make("Ghost", -3, 0), s => { s.player = GameObject.Find("vridniX").transform; s.speed = 2; });
			g.gameObject.SetActive(true);
		});
		Host.Run(1);
		// The ghost does not move before vridniX starts running.
		Assert.Equal(new Vector3(-3, 0), g.transform.position);
		Host.Press(KeyCode.RightArrow);
		var path = new System.Collections.Generic.List<Vector3>();
		float top = 0;
		for (int i = 0; i < 180; i++) {
			// Jumps at frame 30, so the path includes the jump, which the ghost must reach at a
			// height between 3 and 7.
			if (i == 30) Host.Press(KeyCode.Space);
			Host.Frame();
			path.Add(v.transform.position);
			top = Math.Max(top, g.transform.position.y);
			Assert.True(g.transform.position.x < v.transform.position.x);
			// Past x 0.1, the ghost is always within 0.3 of a point vridniX has already passed.
			if (g.transform.position.x > 0.1f) Assert.Contains(path, p => (p - g.transform.position).magnitude < 0.3f);
		}
		Assert.InRange(top, 3, 7);
		// Une cinématique arrête vridniX : le fantôme le rejoint et l'attend là.
		v.MoveCharacter(1, 0, true);
		Host.Run(5);
		Assert.True((g.transform.position - v.transform.position).magnitude < 0.1f);
	}
}
