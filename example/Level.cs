// The host's part of a level: builds in code what a Unity scene holds (names, tags and layers the scripts look up).
using UnityEngine;

public static class Level {
	/// <summary>
	/// Layer indices that also serve as bit positions in the masks below: Ground 8 gives 1 &lt;&lt;
	/// 8 = 256, so each index must stay below 32.
	/// </summary>
	public const int Ground = 8, Walls = 9, Ceiling = 10, Breakable = 25, Movings = 12, Enemies = 13, Player = 14;

	// Un objet inactif : ses champs sont réglés avant son Awake, comme dans une scène chargée.
	public static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null, string tag = "Untagged", int layer = 0) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.tag = tag;
		go.layer = layer;
		if (parent != null) go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// The callback runs just after AddComponent, so on an object still inactive from Make the
	/// fields are set before Awake, which waits for activation.
	/// </summary>
	public static T Add<T>(GameObject go, System.Action<T> set = null) where T : Component {
		T c = go.AddComponent<T>();
		if (set != null) set(c);
		return c;
	}

	/// <summary>
	/// The box is centred on (x, y): Sol at (5, -1), 30 by 1, spans x from -10 to 20 with its top
	/// at y = -0.5.
	/// </summary>
	public static GameObject Block(string name, float x, float y, float w, float h, int layer, string tag = "Untagged", bool trigger = false) {
		GameObject go = Make(name, x, y, null, tag, layer);
		Add<BoxCollider2D>(go, c => { c.size = new Vector2(w, h); c.isTrigger = trigger; });
		go.SetActive(true);
		return go;
	}

	// GameController, son, entrées, caméra : ce que chaque niveau contient.
	public static GameController Managers(string nextLevel = "level1_2") {
		GameObject sound = Make("SoundControl");
		// SoundControl's Awake copies volumeMusic into the music volume it reports, so it must be
		// set here, before the SetActive below; GetVolumeMusic then gives 0.8.
		Add<SoundControl>(sound, s => { s.volumeFX = 1; s.volumeMusic = 0.8f; });
		sound.SetActive(true);
		Add<SoundScript>(Make("SoundScript")).gameObject.SetActive(true);
		Add<InputManager>(Make("InputManager")).gameObject.SetActive(true);
		Add<TryAgainScript>(Make("TryAgainScript")).gameObject.SetActive(true);
		GameObject gc = Make("GameController", 0, 0, null, "GameController");
		GameController controller = Add<GameController>(gc, g => { g.nextLevel = nextLevel; g.waitDeath = 1f; g.echapOK = true; });
		gc.SetActive(true);
		GameObject cam = Make("Main Camera", 0, 0, null, "MainCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		Add<Camera>(cam);
		Add<AudioListener>(cam);
		Add<SmoothCamera2D>(cam, s => { s.activeScroll = true; s.xMargin = 1; s.yMargin = 1; });
		cam.SetActive(true);
		return controller;
	}

	// Le DataControl en dernier : son Awake remplit la Bibliotheque avec les objets de la scène.
	public static DataControl Data() {
		GameObject go = Make("DataControl");
		DataControl data = Add<DataControl>(go);
		go.SetActive(true);
		return DataControl.control;
	}

	// vridniX : GetChild(1) vérifie le sol, le dernier descendant porte l'Animator.
	public static CharacterControllerScript VridniX(float x, float y) {
		// An existing Livings object is reused as the common parent.
		GameObject livings = GameObject.Find("Livings") ?? Make("Livings");
		livings.SetActive(true);
		GameObject v = Make("vridniX", x, y, livings.transform, "Player", Player);
		Add<Rigidbody2D>(v);
		Add<BoxCollider2D>(v, c => c.size = new Vector2(0.8f, 1f));
		Add<Animator>(Make("Bouche", x, y, v.transform));
		// Children keep their creation order (Bouche 0, GroundCheck 1, Visuel 2), so GetChild(1)
		// is this check and Visuel is the last descendant; the check sits on the bottom edge of
		// the 1-high collider.
		Make("GroundCheck", x, y - 0.5f, v.transform);
		GameObject visual = Make("Visuel", x, y, v.transform);
		Add<Animator>(visual);
		Add<SpriteRenderer>(visual, r => r.localBounds = new Bounds(Vector3.zero, new Vector3(0.8f, 1f, 0)));
		// The root is still inactive, so nothing wakes until v.SetActive(true), after the script's
		// fields are set.
		foreach (Transform t in v.transform) t.gameObject.SetActive(true);
		CharacterControllerScript chara = Add<CharacterControllerScript>(v, c => {
			c.speedDirection = 0;
			// (1 << 8) | (1 << 25) = 33554688: ground and breakable blocks both count as ground.
			c.whatIsGround = (1 << Ground) | (1 << Breakable);
			c.whatIsGroundAhead = 1 << Ground;
			c.whatIsSolDur = 1 << Ground;
			c.whatIsBreakable = 1 << Breakable;
			c.whatIsCeiling = 1 << Ceiling;
			c.whatIsMovings = 1 << Movings;
			c.whatIsWall = 1 << Walls;
			c.groundRadius = 0.1f;
			c.lengthRay = 0.5f;
			c.yRayCeil = 0.5f;
			c.lengthRayCeil = 0.3f;
			c.wallJumpForce = -200f;
			c.waitEnd = 0.02f;
		});
		v.SetActive(true);
		return chara;
	}

	// Un Hoop : [1] la bouche, [2] et [3] ses deux corps, le dernier porte l'Animator et le Renderer.
	public static HoopScript Hoop(float x, float y, int sens) {
		GameObject hoops = GameObject.Find("Hoops") ?? Make("Hoops");
		hoops.SetActive(true);
		GameObject h = Make("Hoop", x, y, hoops.transform, "Foes", Enemies);
		Add<Rigidbody2D>(h);
		Add<BoxCollider2D>(h, c => c.size = new Vector2(0.8f, 0.8f));
		// GetComponentsInChildren<Transform> then lists Hoop, Bouche, Body1, Body2, GroundCheck,
		// Visuel, which matches the indices above, with Visuel last.
		foreach (string part in new[] { "Bouche", "Body1", "Body2" }) Make(part, x, y, h.transform);
		// 0.65 below the centre puts the check 0.25 under the bottom of the 0.8-high collider.
		GameObject check = Make("GroundCheck", x, y - 0.65f, h.transform);
		GameObject visual = Make("Visuel", x, y, h.transform);
		Add<Animator>(visual);
		Add<SpriteRenderer>(visual, r => r.localBounds = new Bounds(Vector3.zero, new Vector3(0.8f, 0.8f, 0)));
		foreach (Transform t in h.transform) t.gameObject.SetActive(true);
		HoopScript hoop = Add<HoopScript>(h, s => {
			s.sens = sens; s.maxSpeed = 2; s.stopMarche = false; s.groundCheck = check.transform;
			s.whatIsGround = 1 << Ground; s.whatIsWall = 1 << Walls; s.whatIsEnemy = 1 << Enemies;
		});
		h.SetActive(true);
		return hoop;
	}

	public static ExitController Exit(float x, float y) {
		// GameController.getPosExit finds this zone by its tag; the 1 by 2 trigger at (22, 0.5)
		// spans x 21.5 to 22.5 and y -0.5 to 1.5.
		GameObject zone = Make("Zone_Exit", x, y, null, "Zone_Exit");
		Add<BoxCollider2D>(zone, c => { c.size = new Vector2(1, 2); c.isTrigger = true; });
		ExitController exit = Add<ExitController>(zone);
		zone.SetActive(true);
		return exit;
	}
}
