// Stand-in for the Unity engine: the host part's handles (not Unity's) — frames, keys, assets, scenes, reset.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Host {
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<KeyCode> pressed = new List<KeyCode>(), released = new List<KeyCode>();

		// Une image, puis autant qu'il en faut pour le temps donné (temps réel de l'hôte, 0,02 s l'image).
		public static void Frame() {
			Input.down.Clear(); Input.up.Clear();
			foreach (KeyCode k in pressed) Input.down.Add(k);
			foreach (KeyCode k in released) Input.up.Add(k);
			pressed.Clear(); released.Clear();
			Engine.Frame();
		}
		public static void Run(float seconds) { for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++) Frame(); }

		public static void Press(KeyCode k) { pressed.Add(k); }
		public static void Release(KeyCode k) { released.Add(k); }

		// Un asset n'est pas dans la scène : Instantiate en met une copie.
		public static void AddAsset(string path, Object asset) {
			if (asset is GameObject go) go.isAsset = true;
			Resources.assets[path] = asset;
		}
		public static void MakeAsset(GameObject go) { go.isAsset = true; }

		public static void AddScene(string name, Action build) { scenes[name] = build; }
		internal static void BuildScene(string name) { if (scenes.TryGetValue(name, out Action build)) build(); }

		// Vide tout entre deux essais.
		public static void Clear() {
			Engine.Reset(); Physics2D.Reset(); Resources.assets.Clear(); scenes.Clear();
			Input.down.Clear(); Input.up.Clear(); pressed.Clear(); released.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.frameCount = 0;
			SceneManagement.SceneManager.active = "";
			Application.dataPath = null;
		}
	}
}
