// Level mechanics: crate, shockwave, exit, switches, wall contacts and cinematic fall, painting.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class MechanicsTests {
	/// <summary>
	/// Receives the xUnit output sink; the shockwave and painting tests log measured positions to
	/// it.
	/// </summary>
	readonly ITestOutputHelper o;
	public MechanicsTests(ITestOutputHelper o) { this.o = o; }

	// Un objet physique inactif : corps, boîte, rendu de la même taille.
	static GameObject Body(string name, float x, float y, float w, float h, string tag = "Untagged", int layer = 0, Transform parent = null) {
		// The tag and layer are set at creation. The body, the solid box and the sprite bounds all
		// use the same w by h.
		GameObject go = Level.Make(name, x, y, parent, tag, layer);
		Level.Add<Rigidbody2D>(go);
		Level.Add<BoxCollider2D>(go, c => c.size = new Vector2(w, h));
		Level.Add<SpriteRenderer>(go, r => r.localBounds = new Bounds(Vector3.zero, new Vector3(w, h, 0)));
		return go;
	}

	/// <summary>
	/// Adds a second box as a trigger, alongside any solid box already there.
	/// </summary>
	static void Trigger(GameObject go, float w, float h) { Level.Add<BoxCollider2D>(go, c => { c.size = new Vector2(w, h); c.isTrigger = true; }); }

	// Une caisse : corps solide, déclencheur un peu plus grand, CrateScript.
	static GameObject Crate(float x, float y) {
		GameObject crate = Body("Caisse", x, y, 1, 1, "Caisse");
		Trigger(crate, 1.1f, 1.1f);
		Level.Add<CrateScript>(crate);
		// Activated only after CrateScript is added, so the script starts on a complete object.
		crate.SetActive(true);
		return crate;
	}

	static bool Playing(string sound) {
		// Returns false when no object has that name, and also when its source is silent.
		GameObject s = GameObject.Find(sound);
		return s != null && s.GetComponent<AudioSource>().isPlaying;
	}

	[Theory]
	[InlineData("enemy1")] // instancié : "enemy1(Clone)"
	[InlineData("enemy2")]
	public void CrateDestroysTheEnemyItLandsOnNotOneItHitsSideways(string name) {
		GameObject under = null, beside = null, slider = null;
		Scene.Level(() => {
			// enemy1 goes through a prefab and Instantiate, so its copies carry the (Clone)
			// suffix; enemy2 is built directly under its own name.
			if (name == "enemy1") {
				GameObject prefab = Body("enemy1", 0, 0, 0.8f, 0.8f, "Foes", Level.Enemies);
				Host.MakeAsset(prefab);
				under = Object.Instantiate(prefab, new Vector3(5, -0.1f, 0), Quaternion.identity);
				beside = Object.Instantiate(prefab, new Vector3(9, -0.1f, 0), Quaternion.identity);
			} else {
				under = Body(name, 5, -0.1f, 0.8f, 0.8f, "Foes", Level.Enemies);
				beside = Body(name, 9, -0.1f, 0.8f, 0.8f, "Foes", Level.Enemies);
			}
			under.SetActive(true);
			beside.SetActive(true);
			// One crate drops from y 4 onto the enemy at x 5. Another, at x 7, will be shoved
			// sideways into the enemy at x 9.
			Crate(5, 4);
			slider = Crate(7, 0);
		});
		// The slider is pushed at 4 units per second toward the second enemy. It must pass x 7.5,
		// and the side hit must leave that enemy alive.
		slider.GetComponent<Rigidbody2D>().velocity = new Vector2(4, 0);
		Host.Run(2f);
		Assert.True(slider.transform.position.x > 7.5f); // elle a bien poussé contre le second
		Assert.True(under == null);
		Assert.True(beside != null);
	}

	[Fact]
	public void ShockwavePushesNearbyHoopsAway() {
		HoopScript left = null, right = null, far = null;
		CharacterControllerScript chara = Scene.Level(() => {
			left = Level.Hoop(-2, -0.1f, 1);
			right = Level.Hoop(2, -0.1f, 1);
			far = Level.Hoop(8, -0.1f, 1);
			// All three hoops get the Hoop tag, maxSpeed 0 so they stay put, and a 0.8 trigger.
			foreach (HoopScript h in new[] { left, right, far }) { h.tag = "Hoop"; h.maxSpeed = 0; Trigger(h.gameObject, 0.8f, 0.8f); }
		});
		// The shockwave is added to the player at run time, with power 2000.
		Shockwave wave = Level.Add<Shockwave>(chara.gameObject, s => s.power = 2000);
		// 0.2 s lets the hoops settle before their start positions are read.
		Host.Run(0.2f);
		float l = left.transform.position.x, r = right.transform.position.x, f = far.transform.position.x;
		wave.LaunchShockwave();
		Host.Run(1f);
		o.WriteLine($"left {l} -> {left.transform.position.x}, right {r} -> {right.transform.position.x}, far {f} -> {far.transform.position.x}");
		Assert.True(left.transform.position.x < l - 1);
		Assert.True(right.transform.position.x > r + 1);
		// The hoops at -2 and 2 are equally far from the player, so their shifts must match to one
		// decimal place. The hoop at 8 may move at most 0.3.
		Assert.Equal(l - left.transform.position.x, right.transform.position.x - r, 1); // à même distance, même poussée
		Assert.InRange(far.transform.position.x, f - 0.3f, f + 0.3f);
	}

	// vridniX dans la Zone_Exit finit le niveau avec "end_success" ; Venn et Toutou s'y effacent.
	[Theory]
	[InlineData("vridniX", true)]
	[InlineData("Venn", true)]
	[InlineData("Toutou", false)]
	public void ExitEndsTheLevelOrSwallowsVennAndToutou(string who, bool sound) {
		GameObject mover = null;
		Scene.Level(() => {
			// The exit is centred at (5, 0.5).
			Level.Exit(5, 0.5f);
			if (who != "vridniX") {
				// Venn and Toutou are plain bodies with an animated Visuel child. Each starts 1.5
				// short of the exit and is given 3 units per second, while vridniX comes from the
				// scene and runs by key.
				mover = Body(who, 3.5f, 0, 0.8f, 1f);
				Level.Add<Animator>(Level.Make("Visuel", 3.5f, 0, mover.transform)).gameObject.SetActive(true);
				mover.SetActive(true);
			}
		});
		if (mover == null) {
			mover = GameObject.Find("vridniX");
			Host.Press(KeyCode.RightArrow);
		} else mover.GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
		Host.Run(1.5f);
		// Within 1.5 s the mover must have shrunk below 0.9 wide. Only vridniX sets
		// GameController.end, and both vridniX and Venn start the success sound.
		Assert.True(mover != null && mover.transform.localScale.x < 0.9f); // aspiré : il rétrécit
		Assert.Equal(sound, Playing("end_success"));
		Assert.Equal(who == "vridniX", GameController.end);
		// Two seconds later the mover is destroyed. Only vridniX's exit loads level1_2; otherwise
		// the scene name stays empty.
		Host.Run(2f);
		Assert.True(mover == null);
		Assert.Equal(who == "vridniX" ? "level1_2" : "", SceneManager.GetActiveScene().name);
	}

	// ActionSwitch pose les interrupteurs nommés : changeTag2 fait de la fausse sortie une Zone_Exit,
	// changeTag rend son tag à vridniX, hideBouche cache une bouche.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SwitchesChangeTagsAndHideAMouth(bool turned) {
		// interrupteurs is static and outlives a single test, so it is emptied before these keys
		// are used.
		SwitchController.interrupteurs.Clear();
		GameObject exit = null, mouth = null;
		CharacterControllerScript chara = Scene.Level(() => {
			Level.Add<ActionSwitch>(Level.Make("CinematicScripts")).gameObject.SetActive(true);
			exit = Level.Block("FausseSortie", 4, 0.5f, 1, 2, 0, "Untagged", true);
			Level.Add<ExitController>(exit);
			mouth = Level.Make("BoucheVenn", -3, 0);
			Level.Add<SpriteRenderer>(mouth);
			mouth.SetActive(true);
			GameObject switches = Level.Make("Interrupteurs");
			Level.Add<ChangingTag>(switches, t => t._cible = exit);
			Level.Add<TriggerSetActive>(switches, t => t.cible = mouth);
			switches.SetActive(true);
		});
		// The player is untagged first, so the effect of the changeTag switch shows.
		chara.tag = "Untagged";
		// Each key is launched as type 0 with _activate equal to turned. A type 1 launch then sets
		// hideBouche to the opposite value, and the mouth's renderer flips back.
		foreach (string key in new[] { "hideBouche", "changeTag", "changeTag2" })
			new ActionSwitch.ActionSwitchData { _typeSwitch = 0, _key = key, _activate = turned }.Launch();
		Host.Frame();
		Assert.Equal(turned ? "Player" : "Untagged", chara.tag);
		Assert.Equal(turned ? "Zone_Exit" : "Untagged", exit.tag);
		Assert.False(SwitchController.interrupteurs["changeTag2"]); // remis à false une fois fait
		Assert.Equal(!turned, mouth.GetComponent<Renderer>().enabled);
		new ActionSwitch.ActionSwitchData { _typeSwitch = 1, _key = "hideBouche", _activate = !turned }.Launch();
		Host.Frame();
		Assert.Equal(turned, mouth.GetComponent<Renderer>().enabled);
		// Running right now ends the level only when the fake exit was retagged Zone_Exit.
		Host.Press(KeyCode.RightArrow);
		Host.Run(2f);
		Assert.Equal(turned, GameController.end);
		Assert.Equal(turned, Playing("end_success"));
	}

	// Fallstraight fait tomber tout droit le déclencheur de vridniX (pas une caisse) ; WallColliders voit les
	// murs (entrée et sortie) et les caisses.
	[Fact]
	public void CinematicFallThenWallContacts() {
		WallColliders walls = null;
		GameObject crate = null;
		CharacterControllerScript chara = Scene.Level(() => {
			GameObject v = GameObject.Find("vridniX");
			// The player is placed at y 6 so it falls through Chute below; the WallColliders child
			// sits 0.3 to its right.
			v.transform.position = new Vector3(0, 6, 0);
			Trigger(v, 0.8f, 1);
			GameObject w = Level.Make("WallColliders", 0.3f, 6, v.transform);
			Trigger(w, 1, 0.8f);
			walls = Level.Add<WallColliders>(w);
			w.SetActive(true);
			Transform visual = v.transform.Find("Visuel"); // le visuel reste le dernier descendant
			visual.parent = null;
			visual.parent = v.transform;
			// The Chute block spans x -4 to 2 at y 3; the crate at x -3 falls through it under
			// ordinary gravity.
			Level.Add<Fallstraight>(Level.Block("Chute", -1, 3, 6, 1, 0, "Untagged", true));
			Trigger(crate = Body("Caisse", -3, 6, 1, 1, "Caisse"), 1, 1);
			crate.SetActive(true);
			Level.Block("Mur", 4, 1, 1, 4, Level.Walls, "Walls");
		});
		Rigidbody2D body = chara.GetComponent<Rigidbody2D>();
		Host.Run(0.7f);
		// The player's fall is set to exactly (-2,-7) with its gravity off, while the crate keeps
		// gravity 1.
		Assert.Equal(new Vector2(-2, -7), body.velocity);
		Assert.Equal(0, body.gravityScale);
		Assert.Equal(1, crate.GetComponent<Rigidbody2D>().gravityScale);
		Host.Run(0.5f);
		Assert.True(chara.transform.position.x < -0.5f);
		Host.Press(KeyCode.RightArrow);
		bool walled = false;
		// Walling is recorded over 60 frames because it lasts only until the player turns away.
		for (int i = 0; i < 60; i++) { Host.Frame(); walled |= walls.GetIsWalling(); }
		Assert.True(walled);
		Assert.False(walls.GetIsWalling()); // retourné au mur, il s'en va
		Host.Run(1.5f);
		Assert.True(walls.GetIsColliding()); // contre la caisse
	}

	// La ligne suit vridniX sur la toile dans la couleur de la toile ; ErasePaint efface un trait resté hors d'elle.
	[Theory]
	[InlineData(0f, true)] // la toile sur son chemin
	[InlineData(2.5f, true)] // la toile au-dessus du sol, traversée d'un saut
	[InlineData(9f, false)] // hors d'atteinte
	public void PaintingDrawsAfterThePlayerAndErasesAStrokeOffTheToile(float toileY, bool kept) {
		Painting painting = null;
		// The material is registered under Materials/PaintRed, and the assertion checks that the
		// line uses this same instance.
		Material red = new Material();
		CharacterControllerScript chara = Scene.Level(() => {
			Host.AddAsset("Materials/PaintRed", red);
			GameObject toile = Level.Make("toile", 5, toileY);
			// The toile uses numColor 1, and the test expects PaintRed. zPos is 0.5, while the
			// last point's z is asserted at -0.5.
			Level.Add<PaintController>(toile, c => { c.numColor = 1; c.zPos = 0.5f; });
			// Bounds of 6 by 1 around (5, toileY) cover x 2 to 8.
			Level.Add<SpriteRenderer>(toile, r => r.localBounds = new Bounds(Vector3.zero, new Vector3(6, 1, 0)));
			toile.SetActive(true);
			painting = Level.Add<Painting>(Level.Make("Peinture", 0, 0));
			painting.gameObject.SetActive(true);
		});
		Host.Press(KeyCode.RightArrow);
		Host.Run(0.6f);
		Host.Press(KeyCode.Space);
		Host.Run(0.5f);
		LineRenderer line = painting.GetComponent<LineRenderer>();
		Vector3 last = line.positions[line.positions.Count - 1];
		o.WriteLine($"{line.positions.Count} points, last {last}, vridniX {chara.transform.position}");
		Assert.Same(red, line.material);
		Assert.True(line.positions.Count > 20);
		// The last point must lie at most 0.8 behind the player in x.
		Assert.InRange(last.x, chara.transform.position.x - 0.8f, chara.transform.position.x);
		Assert.Equal(-0.5f, last.z);
		painting.StartCoroutine(painting.ErasePaint());
		// At 1.9 s after ErasePaint the line still exists. By 2.1 s it is destroyed only when the
		// toile was out of reach, at y 9.
		Host.Run(1.9f);
		Assert.True(painting != null);
		Host.Run(0.2f);
		Assert.Equal(kept, painting != null);
	}
}
