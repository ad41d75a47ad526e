using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RotationTests {
	/// <summary>
	/// Rebuilt by each Turning call, so Assert.Same compares against the sprites of the current
	/// level.
	/// </summary>
	static Sprite[] blocs, decors;

	// Un niveau du monde donné qui tourne : TabLights, puis sous "Level" un bloc, un décor, un traversable, une catapulte,
	// une plateforme glissante sous "Movings" (pas au monde 2) et les boules (celle de l'état 0 en (0,0), celle de l'état
	// suivant plus loin) ; un Hoop hors du Level, les groupes vides des mondes 2, 4 et 5, ni missiles ni projectiles.
	static void Turning(int sens, int next, int catapult, int monde) {
		GameObject.Find("GameController").GetComponent<GameController>().numMonde = monde;
		Level.Add<CameraShake>(Camera.main.gameObject);
		blocs = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
		decors = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
		Level.Add<TabLights>(Level.Make("TabLights"), t => { t.BlocsBouts = blocs; t.Decor1 = decors; }).gameObject.SetActive(true);
		Transform level = Level.Make("Level", 0, 0, null, "Level").transform;
		GameObject bloc = Level.Make("Bloc", 3, -1, level, "Blocs");
		Level.Add<SpriteRenderer>(bloc);
		Level.Add<BlocScript>(bloc, b => { b.typeBloc = 2; b.orientation = 1; });
		GameObject decor = Level.Make("Decor", 0, 5, Level.Make("ParallaxDecors", 0, 0, level).transform);
		Level.Add<SpriteRenderer>(decor);
		Level.Add<ImageRotationScript>(decor, d => d.typeImage = 1);
		Level.Add<ParallaxBackground>(decor);
		GameObject lane = Level.Make("Lane", -8, 3, Level.Make("Traversable", 0, 0, level).transform);
		Level.Add<BoxCollider2D>(lane, c => c.size = new Vector2(3, 0.3f));
		Level.Add<TraversableScript>(lane);
		GameObject cata = Level.Make("catapult", 15, 0, level, "Bumper");
		Level.Add<CatapulteScript>(cata, c => { c.state = catapult; c.baseCatapulte = Level.Make("Base", 15, -0.5f, cata.transform).transform; });
		if (monde != 2) {
			Transform slide = Level.Make("Slide", 0, 0, Level.Make("Movings", 0, 0, level).transform).transform;
			Transform[] points = { Level.Make("PointA", 4, 4, slide).transform, Level.Make("PointB", 8, 4, slide).transform };
			Level.Add<MovingPlatform>(Level.Make("Platform", 4, 4, slide), m => { m.points = points; m.speed = 1; });
		}
		foreach (string group in new[] { "Megamolons", "Babidabouwis", "Spawners" }) Level.Make(group).SetActive(true);
		Transform rots = Level.Make("Rotations", 0, 0, level).transform;
		foreach (var (x, state) in new[] { (0f, 0), (10f, next) }) {
			GameObject ball = Level.Make("Ball" + state, x, 0, rots);
			Level.Add<SpriteRenderer>(ball);
			Level.Add<BoxCollider2D>(ball, c => { c.size = new Vector2(0.5f, 0.5f); c.isTrigger = true; });
			Level.Add<RotationBall>(ball, r => { r.sens = sens; r.rotation = state; });
		}
		// Everything under Level is activated in one pass once the hierarchy is complete.
		foreach (Transform t in level.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
		Host.AddAsset("Prefabs/FX/sphereRot_ramassage", Level.Make("sphereRot_ramassage"));
		GameObject caillou = Level.Make("Caillou");
		Host.MakeAsset(caillou);
		Level.Add<RotationController>(Level.Make("RotationController"), r => r.prefabCaillou = caillou).gameObject.SetActive(true);
		// The Hoop is left outside Level, so it is not rotated with it; it reports fallen after
		// the turn.
		Level.Hoop(-4, 0, 1);
	}

	// vridniX court vers la boule en (0,0) ; rend le RotationController une fois la rotation lancée.
	static RotationController PickUp(int sens, int next, int catapult, int monde = 1) {
		Scene.Level(() => Turning(sens, next, catapult, monde), -1.5f);
		RotationController rc = GameObject.Find("RotationController").GetComponent<RotationController>();
		Host.Press(KeyCode.RightArrow);
		// Waits at most 50 frames for the pickup; the assertion fails if the ball was never
		// reached.
		for (int i = 0; i < 50 && !rc.GetRotate(); i++) Host.Frame();
		Assert.True(rc.GetRotate());
		return rc;
	}

	[Fact]
	public void RotationBallTurnsTheLevelAQuarterAndTheLevelFollows() {
		RotationController rc = PickUp(1, 1, 1);
		Transform level = GameObject.Find("Level").transform;
		Host.Run(0.3f);
		Assert.True(rc.GetRotate());
		// Mid-turn the angle is between 300 and 330, i.e. 30 to 60 of the 90 degrees done; the
		// turn is over by 0.62 s.
		Assert.InRange(level.eulerAngles.z, 300f, 330f);
		Host.Run(0.32f);
		Assert.False(rc.GetRotate());
		Assert.Equal(270f, level.eulerAngles.z, 2);
		Assert.Equal(1, rc.GetRotationState());
		Host.Run(0.2f);
		Assert.Same(blocs[1], GameObject.Find("Bloc").GetComponent<SpriteRenderer>().sprite);
		GameObject decor = GameObject.Find("Decor");
		Assert.Same(decors[1], decor.GetComponent<SpriteRenderer>().sprite);
		// The decor stays upright while the level sits at 270.
		Assert.Equal(0f, decor.transform.eulerAngles.z, 2);
		GameObject lane = GameObject.Find("Lane");
		Assert.Equal((1, 23), (lane.GetComponent<TraversableScript>().state, lane.layer));
		// One quarter turn moves the catapult from state 1 to 2; the theory below checks 4
		// wrapping to 1.
		Assert.Equal(2, GameObject.Find("catapult").GetComponent<CatapulteScript>().state);
		Assert.True(GameObject.Find("Hoop").GetComponent<HoopScript>().GetFallen());
		// The picked-up ball is destroyed, and the ball for the next state becomes visible.
		Assert.Null(GameObject.Find("Ball0"));
		Assert.True(GameObject.Find("Ball1").GetComponent<Renderer>().enabled);
	}

	// Ouest : état 0 -> 3, le level à +90° ; demi-tour (sens 2) : état 0 -> 2, le level à 180° ; est : état 0 -> 1.
	// Les blocs suivent l'orientation, la catapulte passe de 4 à 1 quel que soit le sens.
	// Au monde 6, la plateforme glissante vise ensuite son point tourné (PointB, en (-8,-4) après le demi-tour) ;
	// au monde 2 sans plateformes, aux mondes 4 et 5 sans missiles ni projectiles, le tour s'achève aussi.
	[Theory]
	[InlineData(-1, 3, 90f, 2)]
	[InlineData(2, 2, 180f, 6)]
	[InlineData(1, 1, 270f, 4)]
	[InlineData(1, 1, 270f, 5)]
	public void WestAndHalfTurnsAndTheCatapultCycle(int sens, int state, float angle, int monde) {
		RotationController rc = PickUp(sens, state, 4, monde);
		// 0.8 s covers the whole turn, a half turn included.
		Host.Run(0.8f);
		if (monde == 6) {
			Transform platform = GameObject.Find("Platform").transform, b = GameObject.Find("PointB").transform;
			float d = Vector2.Distance(platform.position, b.position);
			Host.Frame();
			// At speed 1, one frame brings the platform 0.02 closer, so it is heading for PointB
			// where the turn moved it.
			Assert.Equal(d - 0.02f, Vector2.Distance(platform.position, b.position), 3);
		}
		Assert.Equal(state, rc.GetRotationState());
		Assert.Equal(angle, GameObject.Find("Level").transform.eulerAngles.z, 2);
		Assert.Same(blocs[state], GameObject.Find("Bloc").GetComponent<SpriteRenderer>().sprite);
		Assert.Same(decors[state], GameObject.Find("Decor").GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(1, GameObject.Find("catapult").GetComponent<CatapulteScript>().state);
		Assert.NotNull(GameObject.Find("Ball" + state));
	}

	/// <summary>
	/// Reads a non-public static list field of the given type by reflection.
	/// </summary>
	static IList Recorded(System.Type t, string field) { return (IList)t.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }

	[Fact]
	public void CameraFollowsTellsTheParallaxAndSmallPartsRunInRealTime() {
		GameObject decor = null, fx = null;
		Scene.Level(() => {
			decor = Level.Make("Decor", 0, 5);
			Level.Add<ParallaxBackground>(decor, p => p.parallaxFactor = 0.5f).gameObject.SetActive(true);
			fx = Level.Make("FX");
			Level.Add<ParticleSystem>(fx);
			Level.Add<ParticaleAnimator>(fx);
			Level.Add<ConsoleNamedKeyBugFix>(fx);
			Level.Add<Grid>(fx, g => { g.width = 10; g.height = 10; g.color = Color.red; });
			fx.SetActive(true);
		});
		Transform cam = Camera.main.transform, v = GameObject.Find("vridniX").transform;
		Host.Run(0.2f);
		Assert.Equal(0f, cam.position.x);
		Host.Press(KeyCode.RightArrow);
		Host.Run(1.5f);
		// The camera lags behind: past 2, but never ahead of the player nor more than 1.5 behind
		// it.
		Assert.InRange(cam.position.x, 2f, v.position.x);
		Assert.InRange(v.position.x - cam.position.x, 0f, 1.5f);
		// With a factor of 0.5 the decor moves half as far: a camera at x = 4 puts it at x = 2.
		Assert.Equal(cam.position.x * 0.5f, decor.transform.position.x, 3);
		Assert.Contains(fx.GetHashCode().ToString(), Recorded(typeof(GUI), "drawn").Cast<string>());

		// Pause (Echap) : le temps du jeu s'arrête, les particules et l'attente en temps réel continuent.
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		float time = Time.time, particles = fx.GetComponent<ParticleSystem>().time;
		bool waited = false;
		IEnumerator Wait() { yield return CoroutineUtil.WaitForRealSeconds(0.1f); waited = true; }
		fx.GetComponent<Grid>().StartCoroutine(Wait());
		Host.Run(0.06f);
		// The 0.1 s real-time wait runs with timeScale at 0: not done after 0.06 s, done after
		// 0.12 s.
		Assert.False(waited);
		Host.Run(0.06f);
		Assert.True(waited);
		Assert.Equal(time, Time.time);
		// Particles advance by the real time elapsed, 0.12, while Time.time stays frozen.
		Assert.Equal(particles + 0.12f, fx.GetComponent<ParticleSystem>().time, 3);

		// Les gizmos de la grille : des lignes rouges tous les 10, autour de la caméra.
		IList lines = Recorded(typeof(Gizmos), "lines");
		lines.Clear();
		typeof(Grid).GetMethod("OnDrawGizmos", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(fx.GetComponent<Grid>(), null);
		Assert.Equal(13, lines.Count);
		foreach ((Vector3 a, Vector3 b, Color c) in lines.Cast<(Vector3, Vector3, Color)>()) {
			Assert.Equal(Color.red, c);
			// Each line lies on a multiple of 10 and is 60 long, vertical or horizontal.
			Assert.True(a.x == b.x ? a.x % 10 == 0 && b.y - a.y == 60 : a.y % 10 == 0 && b.x - a.x == 60);
		}
	}
}
