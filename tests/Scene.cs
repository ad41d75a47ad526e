// The tests' scene helper: a fresh scene on the stand-in, with its own data folder, built through example/Level.
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Scene {
	// Tout est vidé, comme au lancement du jeu ; le dossier de données a ses propres fichiers de langue.
	public static string New() {
		Host.Clear();
		// Static dictionaries survive between tests in the same process, so they are emptied
		// before each new scene.
		Bibliotheque.bibliotheque.Clear();
		Bibliotheque.bibliothequeTab.Clear();
		// A random folder name gives each test its own data folder, so files written by one test
		// never reach another.
		string dir = Path.Combine(Path.GetTempPath(), "vridnix-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(dir, "Localization"));
		foreach (string f in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Localization")))
			File.Copy(f, Path.Combine(dir, "Localization", Path.GetFileName(f)));
		Application.dataPath = dir;
		return dir;
	}

	// Un niveau joué : managers, sol, vridniX au sol à (x, 0), puis ce que le test ajoute, puis le DataControl.
	public static CharacterControllerScript Level(System.Action more = null, float x = 0) {
		New();
		global::Level.Managers();
		global::Level.Block("Sol", 0, -1, 60, 1, global::Level.Ground);
		CharacterControllerScript chara = global::Level.VridniX(x, 0);
		more?.Invoke();
		global::Level.Data();
		Host.Frame();
		return chara;
	}
}
