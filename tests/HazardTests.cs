// Hazards and level mechanics: each built as a level designer would, started as the player would.
using UnityEngine;
using Xunit;

public class HazardTests {
	// Un objet inactif (tourné de rot degrés) ; ses enfants sont activés tout de suite, le parent réveille l'arbre.
	static GameObject Obj(string name, float x, float y, Transform parent = null, string tag = "Untagged", int layer = 0, float rot = 0) {
		// Level.Make sets the tag and layer here. The rotation is applied next, before any
		// component exists, so a script added later starts with its final orientation. rot is in
		// degrees about Z: 270 turns local up (0,1) into world right (1,0), which is how the wall
		// case of the mushroom test points its growth sideways.
		GameObject go = Level.Make(name, x, y, parent, tag, layer);
		go.transform.rotation = Quaternion.Euler(0, 0, rot);
		if (parent != null) go.SetActive(true);
		return go;
	}
	/// <summary>
	/// trigger defaults to true, so a solid box must pass false. oy shifts the box only vertically:
	/// oy -0.5 on a 0.8-tall box covers 0.1 to 0.9 below the object's origin.
	/// </summary>
	static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = true, float oy = 0) {
		return Level.Add<BoxCollider2D>(go, c => { c.size = new Vector2(w, h); c.isTrigger = trigger; c.offset = new Vector2(0, oy); });
	}
	/// <summary>
	/// Returns its argument, so a parent can be switched on inside the call that passes its
	/// transform.
	/// </summary>
	static GameObject On(GameObject go) { go.SetActive(true); return go; }
	/// <summary>
	/// Looked up through the Bibliotheque registry on every access rather than stored, so each test
	/// reads the controller of the scene it just built.
	/// </summary>
	static GameController Gc { get { return Bibliotheque.bibliotheque["gameController"].GetComponent<GameController>(); } }
	// Le perso est mort et le son d'échec joue.
	static bool Killed() {
		// Both conditions are needed, so the dead flag alone or the sound alone gives false. A
		// missing end_failure child also gives false instead of throwing.
		Transform s = SoundScript.instance.transform.Find("end_failure");
		return Gc.getCharaIsDead() && s != null && s.GetComponent<AudioSource>().isPlaying;
	}

	// ---- 10. Contact hazards ----

	[Theory]
	[InlineData(0f, 3f, -0.5f)]  // au sol : pousse vers le haut
	[InlineData(270f, 2f, 0f)]   // sur un mur : pousse vers la droite
	public void MushroomTrapGrowsShrinksAndKills(float rot, float x, float y) {
		// The trap is built with tag Foes and stays inactive until On at the end, so every part
		// below is in place before it starts.
		BoxCollider2D box = null; Light light = null;
		Scene.Level(() => {
			GameObject trap = Obj("MushroomTrap", x, y, null, "Foes", 0, rot);
			// The box starts with zero height; the loop below watches size.y to see the mushroom
			// grow from it.
			box = Box(trap, 0.7f, 0f);
			light = Level.Add<Light>(Obj("Lumiere", x, y, Obj("Halo", x, y, trap.transform).transform));
			Level.Add<SpriteRenderer>(Obj("Champignon", x, y, trap.transform));
			Level.Add<MushroomTrap>(trap);
			On(trap);
		});
		float maxSize = 0, maxLight = 0;
		// The peaks are kept as running maxima over 230 frames because the trap grows and shrinks
		// inside that window; a single sample at the end would miss the peak.
		for (int f = 0; f < 230; f++) { Host.Frame(); maxSize = Mathf.Max(maxSize, box.size.y); maxLight = Mathf.Max(maxLight, light.intensity); }
		Assert.True(maxSize >= 2f && maxLight > 5f, "grows to " + maxSize + ", light " + maxLight);
		// By frame 230 the cycle must be back down, with no height left and the light at least 5
		// below its peak.
		Assert.True(box.size.y <= 0 && light.intensity < maxLight - 5f, "shrinks to " + box.size.y + ", light " + light.intensity);
		// Four more seconds without moving: the trap grows above 0.5 again, yet the idle player is
		// not killed.
		Host.Run(4f);
		Assert.True(box.size.y > 0.5f && !Gc.getCharaIsDead(), "grows again to " + box.size.y);
		// Only now does the player run right into the trap.
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		Assert.True(Killed());
	}

	[Fact]
	public void PlantTakesItsRowAndTagAndKills() {
		GameObject plant = null;
		Scene.Level(() => {
			// The row is active before Obstacles is switched on, so it exists when the plant
			// starts. The assertions expect the row's digit to become the plant's state (4) and
			// tag suffix (Plant4), and the plant to end up under the row.
			On(Obj("Rangee4", 0, 0));
			GameObject obstacles = Obj("Obstacles", 0, 0);
			plant = Obj("Plante", 3, 0, obstacles.transform, rot: 90);
			Box(plant, 0.6f, 0.6f);
			Level.Add<Animator>(plant);
			Level.Add<PlantScript>(plant);
			On(obstacles);
		});
		Assert.Equal(4, plant.GetComponent<PlantScript>().getState());
		Assert.Equal("Plant4", plant.tag);
		Assert.Equal("Rangee4", plant.transform.parent.name);
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		Assert.True(Killed());
	}

	static GameObject Projectile(float x, float y, Vector2 direction) {
		// GameObject.Find only sees active objects, so the caller must create and activate
		// Projectiles first.
		GameObject p = Obj("Projectile", x, y, GameObject.Find("Projectiles").transform);
		// Obj has just activated this child because it has a parent. Switching it off again lets
		// the body, box and direction be set before the script starts.
		p.SetActive(false);
		Level.Add<Rigidbody2D>(p, b => b.gravityScale = 0);
		Box(p, 0.3f, 0.3f);
		Level.Add<ProjectileScript>(p, s => s.direction = direction);
		return On(p);
	}

	[Fact]
	public void ProjectileFliesExpiresAndKills() {
		GameObject away = null;
		Scene.Level(() => { On(Obj("Projectiles", 0, 0)); away = Projectile(0, 3, new Vector2(0, 1)); });
		// The projectile goes straight up from y 3. After 19.8 s it must be above 22, so it has
		// covered more than 19 units; by 20.2 s it must have destroyed itself.
		Host.Run(19.8f);
		Assert.True(away != null && away.transform.position.y > 22);
		Host.Run(0.4f);
		Assert.True(away == null);
		// The second projectile starts at x 4 heading in -x. Within 1.5 s it must kill the player
		// and be gone itself.
		GameObject p = Projectile(4, 0, new Vector2(-3, 0));
		Host.Run(1.5f);
		Assert.True(Killed() && p == null);
	}

	[Fact]
	public void MegamolonBodyKills() {
		Scene.Level(() => {
			// Megamolons is switched on inside the call, so Obj sees an active parent. The
			// Megamolon is then turned off again so its parts can be added before it starts.
			GameObject m = Obj("Megamolon", 3, 0, On(Obj("Megamolons", 0, 0)).transform, "Foes", Level.Enemies);
			m.SetActive(false);
			Level.Add<Rigidbody2D>(m);
			// The body gets a solid 0.9 box; the Corps child below gets a wider 1.1 trigger and
			// carries BodyF1Script.
			Box(m, 0.9f, 0.9f, false);
			Level.Add<Animator>(m);
			Level.Add<SpriteRenderer>(m, r => r.localBounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0)));
			GameObject check = Obj("GroundCheck", 3, -0.45f, m.transform);
			Box(Obj("Corps", 3, 0, m.transform), 1.1f, 0.9f);
			Level.Add<BodyF1Script>(m.transform.Find("Corps").gameObject);
			Level.Add<MegamolonScript>(m, s => {
				// maxSpeed 0 keeps the Megamolon in place, so the player has to run into it. Each
				// mask is one bit shifted by a layer index: index n gives 1 << n, so 8 gives 256.
				s.sens = 1; s.maxSpeed = 0; s.groundCheck = check.transform;
				s.whatIsGround = 1 << Level.Ground; s.whatIsWall = 1 << Level.Walls; s.whatIsEnemy = 1 << Level.Enemies;
			});
			On(m);
		});
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		Assert.True(Killed());
	}

	// ---- 11. Stalactite launcher ----

	// Foes : [1] Missiles, puis MissileLaunchers ; chaque lanceur a sa bouche en haut (tournée avec lui).
	static LauncherStalagtiteScript[] Launchers(params float[] xyRot) {
		// The missile is registered as an asset under Prefabs/Foes/Missile before any launcher
		// exists, and is activated only after registration.
		GameObject missile = Level.Make("Missile", 0, 0, null, "Missiles");
		Level.Add<Rigidbody2D>(missile, b => b.gravityScale = 0);
		Box(missile, 0.3f, 0.3f);
		Level.Add<MissileStalagtiteScript>(missile);
		Host.AddAsset("Prefabs/Foes/Missile", missile);
		missile.SetActive(true);
		GameObject foes = Obj("Foes", 0, 0);
		Obj("Missiles", 0, 0, foes.transform);
		GameObject launchers = Obj("MissileLaunchers", 0, 0, foes.transform);
		// Values come in (x, y, rotation) triples, and integer division drops an incomplete
		// trailing triple. So 3 4 180 10 2 180 gives two launchers.
		LauncherStalagtiteScript[] result = new LauncherStalagtiteScript[xyRot.Length / 3];
		for (int i = 0; i < result.Length; i++) {
			GameObject l = Obj("Launcher", xyRot[3 * i], xyRot[3 * i + 1], launchers.transform);
			// The mouth sits 0.6 above the launcher in local space and the rotation is applied
			// after, so it turns with the launcher: at 180 degrees it ends 0.6 below.
			Obj("Bouche", 0, 0, l.transform).transform.localPosition = new Vector3(0, 0.6f, 0);
			l.transform.rotation = Quaternion.Euler(0, 0, xyRot[3 * i + 2]);
			result[i] = Level.Add<LauncherStalagtiteScript>(l);
		}
		// Foes is activated last, so every launcher starts with its mouth and its siblings already
		// in place.
		On(foes);
		return result;
	}

	[Fact]
	public void LauncherShootsMissilesThatBreakAndKill() {
		// Two launchers, at (3,4) and (10,2), both turned 180 degrees so their mouths face down.
		Scene.Level(() => Launchers(3, 4, 180, 10, 2, 180), 3);
		Transform missiles = GameObject.Find("Missiles").transform;
		Host.Run(2.1f);
		// By 2.1 s each launcher has fired once. 1.1 s later one missile has shattered on the
		// ground, and within 0.5 s more the player is killed.
		Assert.Equal(2, missiles.childCount);
		Host.Run(1.1f);
		Assert.Equal(1, missiles.childCount); // celui qui tombe au sol s'y brise
		Assert.False(Gc.getCharaIsDead());
		Host.Run(0.5f);
		Assert.True(Killed());
	}

	// Le missile part dans le sens du lanceur ; après un quart de tour du niveau (Rotation), dans le sens suivant.
	[Theory]
	[InlineData(0f, 0, 1, 1, 0)]
	[InlineData(270f, 1, 0, 0, -1)]
	[InlineData(180f, 0, -1, -1, 0)]
	[InlineData(90f, -1, 0, 0, 1)]
	public void LauncherShootsInItsDirectionAndTurns(float rot, int x, int y, int x2, int y2) {
		// Each row pairs a rotation with the first firing direction and with the direction after a
		// quarter turn: 270 degrees fires along (1,0), then along (0,-1). A speed of 2 shows as
		// velocity 2*(x,y).
		LauncherStalagtiteScript launcher = null;
		Scene.Level(() => launcher = Launchers(10, 4, rot)[0]);
		Transform missiles = GameObject.Find("Missiles").transform;
		Host.Run(2.3f);
		Transform first = missiles.GetChild(0);
		// A dot product above 1 means the first missile is more than one unit ahead of the
		// launcher along the expected direction.
		Assert.True(Vector3.Dot(first.position - launcher.transform.position, new Vector3(x, y)) > 1f);
		Assert.True((first.GetComponent<Rigidbody2D>().velocity - new Vector2(2 * x, 2 * y)).magnitude < 0.01f);
		launcher.Rotation();
		Host.Run(2f);
		// The newest missile is the last child, so this is the one fired after Rotation.
		Vector2 v = missiles.GetChild(missiles.childCount - 1).GetComponent<Rigidbody2D>().velocity;
		Assert.True((v - new Vector2(2 * x2, 2 * y2)).magnitude < 0.01f, "then " + v);
	}

	// ---- 12. Spawner ----

	[Fact]
	public void SpawnerPlaysActiveAndCyclesState() {
		Spawner spawner = null;
		Scene.Level(() => {
			GameObject s = Obj("Spawner", 5, 0, On(Obj("Spawners", 0, 0)).transform);
			s.SetActive(false);
			Level.Add<Animator>(s);
			spawner = Level.Add<Spawner>(s, sp => sp.state = 3);
			On(s);
		});
		Animator anim = spawner.GetComponent<Animator>();
		// The coroutine is started by hand. Active must be on at 0.7 s and off again by 0.8 s.
		spawner.StartCoroutine(spawner.launchSpawn());
		Host.Run(0.7f);
		Assert.True(anim.GetBool("Active"));
		Host.Run(0.1f);
		Assert.False(anim.GetBool("Active"));
		int[] states = new int[3];
		// ChangeState wraps after 4: from 3 it gives 4, then 1, then 2.
		for (int i = 0; i < 3; i++) { spawner.ChangeState(); states[i] = spawner.state; }
		Assert.Equal(new[] { 4, 1, 2 }, states);
	}

	// ---- 13. Catapult ----

	// La base est du côté opposé au lancer (state 1 haut, 2 droite, 3 bas, 4 gauche).
	static CatapulteScript Catapult(float x, float y, int state) {
		GameObject c = Obj("catapult", x, y, null, "Bumper");
		Box(c, 0.6f, 1f);
		Level.Add<Animator>(c);
		Level.Add<SpriteRenderer>(c);
		// Maps the state to the side opposite the launch: state 2 (right) puts the base 0.5 to the
		// left, at x - 0.5.
		Vector2 back = state == 1 ? Vector2.down : state == 2 ? Vector2.left : state == 3 ? Vector2.up : Vector2.right;
		Transform b = Obj("Base", x + back.x * 0.5f, y + back.y * 0.5f, c.transform).transform;
		// The state and the base go in through the setter before On, so the script starts with
		// both.
		CatapulteScript script = Level.Add<CatapulteScript>(c, k => { k.state = state; k.baseCatapulte = b; });
		On(c);
		return script;
	}

	static Enemy2Script Crawler(float x, float y, int sens) {
		// Category2 is activated inline so Obj sees an active parent; the crawler is switched off
		// again until it is fully built.
		GameObject e = Obj("enemy2", x, y, On(Obj("Category2", 0, 0)).transform, "Rampant", Level.Enemies);
		e.SetActive(false);
		Level.Add<Rigidbody2D>(e, b => b.gravityScale = 0);
		// The crawler gets two boxes: a solid 0.3 body and a larger 0.4 trigger.
		Box(e, 0.3f, 0.3f, false);
		Box(e, 0.4f, 0.4f);
		Level.Add<Animator>(e);
		Level.Add<SpriteRenderer>(e);
		// tabFace holds six empty slots, and whatIsWall is built from the Ground layer, not from
		// Walls.
		Enemy2Script s = Level.Add<Enemy2Script>(e, k => { k.state = 1; k.sens = sens; k.speed = 1; k.tabFace = new Sprite[6]; k.whatIsWall = 1 << Level.Ground; });
		On(e);
		return s;
	}

	[Fact]
	public void CatapultLaunchesPlayerAndCrawler() {
		Enemy2Script crawler = null;
		// An upward catapult stands at x 2 and a crawler at x 3 heads in -x toward it. Both the
		// running player and the crawler must be thrown up.
		CharacterControllerScript chara = Scene.Level(() => { Catapult(2, 0, 1); crawler = Crawler(3, -0.35f, -1); });
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		Assert.True(chara.transform.position.y > 8, "vridniX at " + chara.transform.position);
		// The launched crawler drops to state 0 and must be above y 2 after 1 s.
		Assert.True(crawler.state == 0 && crawler.transform.position.y > 2, "crawler " + crawler.state + " at " + crawler.transform.position);
		Assert.False(Gc.getCharaIsDead());
	}

	[Theory]
	[InlineData(1, 2f, 0, 1)]
	[InlineData(2, -2f, 1, 0)]
	[InlineData(3, 2f, 0, -1)]
	[InlineData(4, 2f, -1, 0)]
	public void CatapultStateGivesDirection(int state, float x, int dx, int dy) {
		// Each catapult sits where the player runs into it. State 2 launches right, so its
		// catapult is placed at -2 and the player runs left.
		CharacterControllerScript chara = Scene.Level(() => Catapult(x, 0, state));
		Animator anim = GameObject.Find("catapult").GetComponent<Animator>();
		Host.Press(x > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
		// Frames run until the shoot flag rises, at most 50, and the velocity is read in that
		// frame.
		for (int f = 0; f < 50 && !anim.GetBool("shoot"); f++) Host.Frame();
		Vector2 v = chara.GetComponent<Rigidbody2D>().velocity;
		// The component along (dx,dy) must exceed 15 while the sideways cross term stays under 6.
		// For state 2 this means v.x > 15 and |v.y| < 6.
		Assert.True(v.x * dx + v.y * dy > 15 && Mathf.Abs(v.x * dy - v.y * dx) < 6, "launched at " + v);
	}

	// ---- 14. Teleport ----

	[Fact]
	public void TeleportMovesBesideThePairWithCooldown() {
		CharacterControllerScript chara = Scene.Level(() => {
			GameObject.Find("Livings").tag = "Livings";
			// A wall at x 19 sends the player back toward B after the first teleport.
			Level.Block("Mur", 19, 1, 1, 4, Level.Walls);
			GameObject a = Obj("TeleportA", 3, 0, null, "Teleport"), b = Obj("TeleportB", 12, 0, null, "Teleport");
			Box(a, 0.5f, 1f);
			Box(b, 0.5f, 1f);
			// Each teleport names its partner and the side to set the player on: A sends to the
			// right of B (2), and B to the left of A (4).
			Level.Add<TeleportScript>(a, t => { t.secondTeleport = b; t.orientationSecond = 2; });
			Level.Add<TeleportScript>(b, t => { t.secondTeleport = a; t.orientationSecond = 4; });
			On(a); On(b);
		});
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.5f);
		Assert.True(chara.transform.position.x > 12.5f, "after A: " + chara.transform.position); // posé contre B, qui attend 1 s
		Host.Run(2.5f); // le mur le renvoie dans B
		Assert.True(chara.transform.position.x < 2.5f, "after B: " + chara.transform.position);
	}

	// ---- 15. Traversable platform ----

	[Fact]
	public void TraversableLetsThePlayerThroughFromBelow() {
		CharacterControllerScript chara = Scene.Level(() => {
			GameObject t = Obj("Traversable", 0, 1.6f);
			// A thin solid top sits at y 1.6. Below it, a 0.8-tall trigger with offset -0.5 spans
			// y 0.7 to 1.5, which the rising player enters first.
			Box(t, 3, 0.2f, false);
			Box(t, 3, 0.8f, true, -0.5f);
			Level.Add<SpriteRenderer>(Obj("Visuel", 0, 1.6f, t.transform), r => r.localBounds = new Bounds(Vector3.zero, new Vector3(3, 0.2f, 0)));
			Level.Add<TraversableScript>(t);
			On(t);
		});
		// Bit 22 is added to the player's ground mask, so colliders on layer 22 count as ground.
		chara.whatIsGround |= 1 << 22;
		Host.Press(KeyCode.Space);
		Host.Run(3f);
		// After the jump and 3 s, the player must stand on the top above y 2.1 and be grounded.
		Assert.True(chara.transform.position.y > 2.1f && chara.getIsGrounded(), "vridniX at " + chara.transform.position);
	}

	// ---- 16. Breakable platform ----

	// [1] les tuiles animées, GetChild(1) le sol solide, puis la zone où vridniX la sent sous lui.
	static Breakable BreakablePlatform(float x, float y) {
		// The children are in order: Tuiles (0), the solid Plateforme (1), then the Zone trigger
		// 0.3 higher. The GetChild calls in the tests rely on that order.
		GameObject p = Obj("Breakable", x, y);
		// The root trigger is 3 by 1.5, lifted 0.2.
		Box(p, 3, 1.5f, true, 0.2f);
		GameObject tiles = Obj("Tuiles", x, y, p.transform);
		// Three tiles, at x - 1, x and x + 1.
		for (int i = -1; i <= 1; i++) Level.Add<Animator>(Obj("Tuile", x + i, y, tiles.transform));
		Box(Obj("Plateforme", x, y, p.transform, layer: Level.Breakable), 3, 0.3f, false);
		Box(Obj("Zone", x, y + 0.3f, p.transform, layer: Level.Breakable), 3, 0.3f);
		Breakable b = Level.Add<Breakable>(p);
		On(p);
		return b;
	}

	[Fact]
	public void BreakableBreaksUnderTheJumpAndEjectsCrawlers() {
		Breakable platform = null; Enemy2Script crawler = null;
		CharacterControllerScript chara = Scene.Level(() => {
			platform = BreakablePlatform(2, 1.5f);
			crawler = Crawler(3, 1.8f, 0);
			// The player is placed above the platform's left part before the first frame.
			GameObject.Find("vridniX").transform.position = new Vector3(1.5f, 2.2f, 0);
		});
		Host.Run(0.3f);
		Assert.True(chara.transform.position.y > 2);
		Host.Press(KeyCode.Space);
		// One frame after Space the platform is unusable; its solid floor is only disabled one
		// frame later.
		Host.Frame();
		Assert.False(platform.GetUsable());
		Host.Frame();
		Assert.False(platform.transform.GetChild(1).GetComponent<Collider2D>().enabled);
		Host.Run(0.5f);
		// The crawler on the platform is thrown off: state 0, breakable state 1, and below y 1.3.
		Assert.True(crawler.state == 0 && crawler.GetBreakableState() == 1 && crawler.transform.position.y < 1.3f, "crawler at " + crawler.transform.position);
		Host.Run(2.2f);
		Assert.True(chara.transform.position.y < 0.5f, "vridniX at " + chara.transform.position); // tombé au travers
	}

	// Un rampant détruit sur la plateforme en sort (OnTriggerExit2D) : le saut la casse quand même et éjecte l'autre.
	[Fact]
	public void BreakableBreaksAfterACrawlerOnItWasDestroyed() {
		Breakable platform = null; Enemy2Script gone = null, crawler = null;
		Scene.Level(() => {
			platform = BreakablePlatform(2, 1.5f);
			gone = Crawler(2.5f, 1.8f, 0);
			crawler = Crawler(3, 1.8f, 0);
			GameObject.Find("vridniX").transform.position = new Vector3(1.5f, 2.2f, 0);
		});
		Host.Run(0.3f);
		// The crawler is destroyed mid-run, and the frame lets the destruction take effect before
		// the jump.
		Object.Destroy(gone.gameObject);
		Host.Frame();
		Host.Press(KeyCode.Space);
		Host.Run(0.1f);
		// After 0.1 s the platform must be both unusable and without its floor, and the remaining
		// crawler must still be ejected.
		Assert.False(platform.GetUsable() || platform.transform.GetChild(1).GetComponent<Collider2D>().enabled);
		Assert.Equal(1, crawler.GetBreakableState());
	}

	// Reconstruite après 2 s : tuiles rétablies, sol solide 0,5 s plus tard.
	[Fact]
	public void BreakableRebuildsAfterTwoSeconds() {
		Breakable platform = null;
		Scene.Level(() => platform = BreakablePlatform(6, 1.5f));
		// The first tile under Tuiles and the Plateforme collider, found by child order.
		Animator tile = platform.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
		Collider2D floor = platform.transform.GetChild(1).GetComponent<Collider2D>();
		// GoBreak is called directly, with no player involved.
		platform.GoBreak();
		// At 1.96 s the platform is still broken. By 2.06 s it is usable and the tile flag is up,
		// while the floor stays off until about 2.56 s.
		Host.Run(1.96f);
		Assert.True(!platform.GetUsable() && !tile.GetBool("ChangeEtat") && !floor.enabled);
		Host.Run(0.1f);
		Assert.True(platform.GetUsable() && tile.GetBool("ChangeEtat") && !floor.enabled);
		Host.Run(0.5f);
		Assert.True(floor.enabled);
	}
}
