// The start: plays Unity's part for one small level — builds it, presses Right then Space, runs its frames.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program {
	public static void Main() {
		// The builder runs whenever this scene name is loaded, including the reload
		// GameController.TryAgain makes after a death.
		Host.AddScene("level1_1", () => {
			Level.Managers("level1_2");
			Level.Block("Sol", 5, -1, 30, 1, Level.Ground);
			Level.Block("Mur", -10, 1, 1, 4, Level.Walls);
			Level.Block("Mur", -3, 1, 1, 4, Level.Walls);
			Level.VridniX(0, 0);
			Level.Hoop(-6, -0.1f, 1);
			Level.Exit(22, 0.5f);
			Level.Data();
		});
		SceneManager.LoadScene("level1_1");
		Host.Frame();
		GameObject vridniX = GameObject.Find("vridniX");
		CharacterControllerScript chara = vridniX.GetComponent<CharacterControllerScript>();
		Host.Run(0.5f);
		Host.Press(KeyCode.RightArrow);
		// Stops after 1500 frames, or as soon as another scene is active, which happens once
		// GameController.NextLevel loads nextLevel after the exit.
		for (int frame = 1; frame <= 1500 && SceneManager.GetActiveScene().name == "level1_1"; frame++) {
			if (frame == 60) Host.Press(KeyCode.Space);
			Host.Frame();
			// GameController.NextLevel waits for the character to become null, so this test stops
			// printing once it has left through the exit.
			if (frame % 25 == 0 && vridniX != null)
				Console.WriteLine("t={0:F1}s vridniX at {1} grounded={2} direction={3}", Time.time, vridniX.transform.position,
					chara.getIsGrounded(), chara.getSpeedDirection());
		}
		Console.WriteLine("vridniX gone: {0}; next scene: {1} (DataControl.nomLevel = {2})", vridniX == null,
			SceneManager.GetActiveScene().name, DataControl.control.nomLevel);
	}
}
