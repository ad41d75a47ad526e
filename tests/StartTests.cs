/*
 * Loads a registered one-level scene, holds the right arrow, jumps, and checks that reaching the
 * exit at x 22 moves both the active scene and DataControl to the level passed to Managers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests {
	[Fact]
	public void ExampleLevelRunsJumpsAndExits() {
		Scene.New();
		Host.AddScene("level1_1", () => {
			Level.Managers("level1_2");
			Level.Block("Sol", 5, -1, 40, 1, Level.Ground);
			Level.VridniX(0, 0);
			Level.Exit(22, 0.5f);
			Level.Data();
		});
		SceneManager.LoadScene("level1_1");
		Host.Frame();
		Host.Press(KeyCode.RightArrow);
		Host.Run(1f);
		GameObject v = GameObject.Find("vridniX");
		Assert.True(v.transform.position.x > 2);
		Host.Press(KeyCode.Space);
		Host.Run(0.3f);
		Assert.True(v.transform.position.y > 1);
		Host.Run(8f);
		// Unity's overloaded == treats a destroyed object as null.
		Assert.True(v == null);
		Assert.Equal("level1_2", SceneManager.GetActiveScene().name);
		Assert.Equal("level1_2", DataControl.control.nomLevel);
	}
}
