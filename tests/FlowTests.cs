/*
 * Tests of level flow: death and reload, exits, pause and play time, music and sound volumes, the
 * save file, and objects that outlive a scene load. Play registers two named scenes with
 * Host.AddScene, each built from Level helpers, and loads the first; Projectile and Intro add
 * their pieces through its callback. Each test then drives time with Host.Run or Host.Frame and
 * keys with Host.Press, and checks the shared instances GameController, DataControl.control,
 * SoundScript.instance and TryAgainScript.instance.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FlowTests {
	// "level1_1" chargé par son nom (managers, sol, vridniX, ce que le test ajoute, DataControl) ; "level1_2" le suit.
	static string Play(System.Action more) {
		// The directory from Scene.New is returned so a test can check whether data.dat was
		// written there.
		string dir = Scene.New();
		Host.AddScene("level1_1", () => {
			// Each scene is given the name of the next one, so a real exit from level1_1 loads
			// level1_2.
			Level.Managers("level1_2");
			Level.Block("Sol", 0, -1, 60, 1, Level.Ground);
			Level.VridniX(0, 0);
			// The test's additions are built after vridniX and before Level.Data.
			more();
			Level.Data();
		});
		Host.AddScene("level1_2", () => { Level.Managers("level1_3"); Level.VridniX(0, 0); Level.Data(); });
		SceneManager.LoadScene("level1_1");
		Host.Frame();
		// Two frames run before the test continues.
		Host.Frame();
		return dir;
	}

	// Un projectile qui file vers vridniX.
	static void Projectile() {
		GameObject p = Level.Make("Projectile", 3, 0);
		Level.Add<Rigidbody2D>(p, r => r.gravityScale = 0);
		Level.Add<BoxCollider2D>(p, c => { c.size = new Vector2(0.3f, 0.3f); c.isTrigger = true; });
		// With no gravity and a direction of -5 on x, the projectile starts at x 3 and crosses the
		// 3 units to vridniX at 0 in about 0.6 s.
		Level.Add<ProjectileScript>(p, s => s.direction = new Vector2(-5, 0));
		p.SetActive(true);
	}

	// Une cinématique qui joue le son "intro", lancée une seule fois par un StartViaWait.
	static void Intro() {
		GameObject scripts = Level.Make("CinematicScripts");
		Level.Add<PlaySound>(scripts);
		scripts.SetActive(true);
		GameObject actions = Level.Make("Actions_0");
		Level.Add<ActionManager>(actions, a => a.listPlaySound.Add(new PlaySound.PlaySoundData { _keySound = "intro", _volume = 1 }));
		actions.SetActive(true);
		GameObject manager = Level.Make("Manager_0");
		Level.Add<CinematicManager>(manager);
		// once is true, so after the death reload the intro is not expected to start again.
		Level.Add<StartViaWait>(manager, s => { s._manager = manager; s.timeWait = 0.1f; s.once = true; });
		manager.SetActive(true);
	}

	/// <summary>
	/// Transform.Find returns null for an unknown key, so GetComponent then throws a
	/// NullReferenceException.
	/// </summary>
	static AudioSource Source(string key) { return SoundScript.instance.transform.Find(key).GetComponent<AudioSource>(); }

	[Fact]
	public void DeathPlaysMortThenReloadsWithoutReplayingTheIntro() {
		Play(() => { Intro(); Projectile(); });
		Host.Run(0.3f);
		Assert.True(Source("intro").isPlaying);
		// The intro is stopped by hand so that the check after the reload shows it was not
		// restarted.
		Source("intro").Stop();
		Animator anim = GameObject.Find("Visuel").GetComponent<Animator>();
		Host.Run(0.5f);
		Assert.True(anim.GetBool("Mort"));
		// At 0.8 s Mort is set but nbDeath is still 0; it reaches 1 only after the reload, by 1.8
		// s.
		Assert.Equal(0, DataControl.control.nbDeath);
		Host.Run(1f);
		Assert.Equal("level1_1", SceneManager.GetActiveScene().name);
		// The Animator belonged to the unloaded scene, so Unity's overloaded == reports it as null
		// while a new vridniX exists.
		Assert.True(anim == null && GameObject.Find("vridniX") != null);
		Assert.True(TryAgainScript.instance.alreadyDead);
		Assert.Equal(1, DataControl.control.nbDeath);
		Assert.False(Source("intro").isPlaying);
	}

	// Mort : même scène rechargée ; sortie : sauvegarde puis scène suivante ; fausse sortie : rien n'est chargé.
	[Theory]
	[InlineData("death", "level1_1", true, 1, false)]
	[InlineData("exit", "level1_2", true, 0, true)]
	[InlineData("fake", "level1_1", false, 0, false)]
	public void DeathExitAndFakeExitEndTheLevelDifferently(string end, string scene, bool loaded, int deaths, bool saved) {
		string dir = Play(() => {
			if (end == "death") Projectile();
			else Level.Exit(3, 0.5f).fakeExit = end == "fake";
		});
		GameObject sol = GameObject.Find("Sol");
		Host.Press(KeyCode.RightArrow);
		// The loop ends when Sol is destroyed by a scene unload, or after 250 frames.
		for (int i = 0; i < 250 && sol != null; i++) Host.Frame();
		Assert.Equal(loaded, sol == null);
		if (end == "fake") Assert.Null(GameObject.Find("vridniX")); // aspiré par la sortie, sans suite
		Assert.Equal(scene, SceneManager.GetActiveScene().name);
		Assert.Equal(deaths, DataControl.control.nbDeath);
		Assert.Equal(end == "death", TryAgainScript.instance.alreadyDead);
		// Only the real exit writes data.dat, and only then does nomLevel become level1_2.
		Assert.Equal(saved, File.Exists(Path.Combine(dir, "data.dat")));
		Assert.Equal(saved ? "level1_2" : null, DataControl.control.nomLevel);
	}

	[Fact]
	public void EscapePausesWhereAllowedAndPlayTimeAddsUp() {
		CharacterControllerScript v = Scene.Level();
		GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		float played = DataControl.control.totaTime;
		// One second of running adds between 0.99 and 1.03 to totaTime.
		Assert.InRange(played, 0.99f, 1.03f);
		Host.Press(KeyCode.Escape);
		Host.Run(0.5f);
		Host.Press(KeyCode.LeftArrow);
		Host.Run(0.2f);
		// These keys are pressed during the pause; later checks show they did not move vridniX.
		Host.Press(KeyCode.Space);
		Host.Run(0.3f);
		Assert.True(gc.getEchap());
		Assert.Equal(0, Time.timeScale);
		// Time spent paused does not add to totaTime.
		Assert.Equal(played, DataControl.control.totaTime, 3);
		Host.Press(KeyCode.Escape);
		Host.Run(0.5f);
		Assert.False(gc.getEchap());
		// Les touches de la pause n'ont rien fait : vridniX court toujours à droite, au sol.
		Assert.True(v.getSpeedDirection() == 1 && v.GetComponent<Rigidbody2D>().velocity.x > 5 && v.transform.position.y < 0.1f);
		// The 0.5 s after unpausing adds between 0.45 and 0.5.
		Assert.InRange(DataControl.control.totaTime - played, 0.45f, 0.5f);
		// With echapOK false, Escape neither pauses nor changes timeScale.
		gc.echapOK = false;
		Host.Press(KeyCode.Escape);
		Host.Frame();
		Assert.False(gc.getEchap());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void SoundsAndMusicsStartStopAndFollowSoundControl() {
		Play(() => { });
		AudioClip theme = new AudioClip();
		Host.AddAsset("Musics/Theme", theme);
		SoundScript sound = Bibliotheque.bibliotheque["soundScript"].GetComponent<SoundScript>();
		sound.LoadMusic("Theme", false, null);
		Assert.Same(theme, Source("Theme").clip);
		// LoadMusic with false only sets the clip; the music is not playing yet.
		Assert.False(sound.GetIsPlaying("Theme"));
		sound.LaunchMusic("Theme", 1, 20);
		Assert.True(sound.GetIsPlaying("Theme"));
		Assert.Equal(20, Source("Theme").time);
		Host.Run(0.5f);
		// At 0.5 s the volume is between 0.3 and 0.5, and at 1.1 s it is exactly 0.8.
		Assert.InRange(Source("Theme").volume, 0.3f, 0.5f);
		Host.Run(0.6f);
		Assert.Equal(0.8f, Source("Theme").volume);
		sound.PlaySound("jump");
		// The FX volume changes between the two PlaySound calls: jump stays at 1 while hit gets
		// 0.5.
		SoundControl.control.setVolumeCinematicFX(0.5f);
		sound.PlaySound("hit");
		Host.Frame();
		Assert.Equal(1, Source("jump").volume);
		Assert.Equal(0.5f, Source("hit").volume);
		sound.StopSound("jump");
		Host.Frame();
		Assert.False(Source("jump").isPlaying);
		SoundControl.control.setVolumeCinematicMusic(0.2f);
		// UpdateVolume(0) applies the new music volume of 0.2 within one frame.
		sound.UpdateVolume(0);
		Host.Frame();
		Assert.Equal(0.2f, Source("Theme").volume);
		SceneManager.LoadScene("level1_2");
		Host.Run(0.2f);
		Assert.Equal("level1_2", SceneManager.GetActiveScene().name);
		// The music keeps playing across the load of level1_2.
		Assert.True(SoundScript.instance.GetIsPlaying("Theme"));
		SoundScript.instance.stopMusic("Theme");
		Host.Frame();
		Assert.False(SoundScript.instance.GetIsPlaying("Theme"));
	}

	// Un fondu finit exactement à son volume, au bout de son temps, même en pause ; un arrêt coupe la source à la fin.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AFadeEndsAtItsVolumeAfterItsTime(bool stop) {
		Scene.Level();
		SoundScript sound = SoundScript.instance;
		sound.LaunchMusic("Theme", 0);
		Host.Frame();
		// With timeScale at 0, the fade still has to end after about 1 s.
		Time.timeScale = 0;
		if (stop) sound.stopMusic("Theme", 1);
		else { SoundControl.control.setVolumeCinematicMusic(0.4f); sound.UpdateVolume(1); }
		Host.Run(0.9f);
		Assert.True(Source("Theme").isPlaying);
		// At 0.9 s a stop fade is between 0.01 and 0.2, and a volume fade is between 0.4 and 0.5.
		Assert.InRange(Source("Theme").volume, stop ? 0.01f : 0.4f, stop ? 0.2f : 0.5f);
		Host.Run(0.2f);
		Assert.Equal(stop ? 0 : 0.4f, Source("Theme").volume);
		Assert.Equal(!stop, Source("Theme").isPlaying);
	}

	[Fact]
	public void SaveLoadAndDeleteDataDat() {
		Scene.Level();
		DataControl data = DataControl.control;
		data.Load();
		// The first Load leaves nomLevel null.
		Assert.Null(data.nomLevel);
		data.nomLevel = "level2_3"; data.phase = 4; SoundControl.control.nameMusicChambre = "Home_radio";
		data.Save();
		data.nomLevel = "menu"; data.phase = 0; SoundControl.control.nameMusicChambre = "";
		// Load restores the three saved values over the ones changed after Save.
		data.Load();
		Assert.Equal(("level2_3", 4, "Home_radio"), (data.nomLevel, data.phase, SoundControl.control.nameMusicChambre));
		data.Delete();
		Assert.False(File.Exists(Application.dataPath + "/data.dat"));
		data.nomLevel = "menu";
		// After Delete, Load leaves "menu" unchanged.
		data.Load();
		Assert.Equal("menu", data.nomLevel);
	}

	[Fact]
	public void TheFirstDataControlStaysAndBibliothequeFollowsEachLoad() {
		// This DataControl is created before Level.Data runs, and it is expected to be the only
		// DataControl left.
		Play(() => Level.Make("DataControl (1)").AddComponent<DataControl>().gameObject.SetActive(true));
		DataControl first = DataControl.control;
		Assert.Single(Object.FindObjectsOfType<DataControl>());
		Assert.Equal("DataControl (1)", first.name);
		Assert.Same(GameObject.Find("vridniX"), Bibliotheque.bibliotheque["character"]);
		SceneManager.LoadScene("level1_2");
		// After the load, the same DataControl stays, and Bibliotheque points to the new scene's
		// vridniX and GameController.
		Host.Run(0.04f);
		Assert.Same(first, DataControl.control);
		Assert.Single(Object.FindObjectsOfType<DataControl>());
		GameObject v = GameObject.Find("vridniX"), gc = GameObject.Find("GameController");
		Assert.True(v != null && gc != null);
		Assert.Same(v, Bibliotheque.bibliotheque["character"]);
		Assert.Same(gc, Bibliotheque.bibliotheque["gameController"]);
	}
}
