// Stand-in for the Unity engine: time, input, rendering, audio, camera, application and the small services, as plain state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public enum KeyCode { None, Return, KeypadEnter, Space, Escape, LeftArrow, RightArrow, UpArrow, DownArrow, H, O }

	public static class Input {
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
	}

	public class Animator : Behaviour {
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetBool(string n, bool v) { parameters[n] = v; }
		public void SetInteger(string n, int v) { parameters[n] = v; }
		public void SetFloat(string n, float v) { parameters[n] = v; }
		public bool GetBool(string n) { return parameters.TryGetValue(n, out object v) && v is bool b && b; }
		public int GetInteger(string n) { return parameters.TryGetValue(n, out object v) && v is int i ? i : 0; }
	}

	public class Sprite : Object { }
	public class Material : Object { }
	public class Renderer : Component {
		public bool enabled = true;
		public bool isVisible = true;
		public Material material;
		public Bounds localBounds;
		public Bounds bounds {
			get {
				Bounds b = new Bounds(transform.TransformPoint(localBounds.min), Vector3.zero);
				b.Encapsulate(transform.TransformPoint(localBounds.max));
				b.Encapsulate(transform.TransformPoint(new Vector3(localBounds.min.x, localBounds.max.y, 0)));
				b.Encapsulate(transform.TransformPoint(new Vector3(localBounds.max.x, localBounds.min.y, 0)));
				return b;
			}
		}
	}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}
	public class LineRenderer : Renderer {
		public bool useWorldSpace = true;
		public Rendering.ShadowCastingMode shadowCastingMode;
		internal float startWidth, endWidth;
		public List<Vector3> positions = new List<Vector3>();
		public void SetVertexCount(int count) {
			while (positions.Count < count) positions.Add(Vector3.zero);
			if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int i, Vector3 p) { positions[i] = p; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}
	public class Light : Behaviour {
		public float intensity = 1f;
	}
	public class ParticleSystem : Component {
		public float time;
		public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f, fieldOfView = 60f, depth;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		// La caméra principale : l'active marquée MainCamera.
		public static Camera main {
			get {
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		/// <summary>
		/// Camera.current in this stub always gives the same camera as Camera.main, unlike Unity,
		/// where it is the camera currently rendering and is null outside rendering.
		/// </summary>
		public static Camera current { get { return main; } }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, time;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0; }
	}
	public class AudioListener : Behaviour { }

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}
	public static class Screen {
		public static int width = 1920, height = 1080;
		public static bool fullScreen = true;
	}

	public static class Application {
		static string _dataPath;
		// Le dossier de données : à côté du programme, sauf si l'hôte en donne un autre.
		public static string dataPath { get { return _dataPath ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); } set { _dataPath = value; } }
		public static int targetFrameRate = -1;
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in this in-memory dictionary and are lost when the process ends, unlike
		/// Unity, whose PlayerPrefs persist between runs.
		/// </summary>
		static Dictionary<string, object> store = new Dictionary<string, object>();
		public static void DeleteKey(string key) { store.Remove(key); }
	}

	public static class Debug {
		/// <summary>
		/// All three methods do nothing in this stub, whereas Unity prints the message to the
		/// Console and draws the lines in the Scene view.
		/// </summary>
		public static void Log(object message) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
	}

	public static class GUI {
		internal static string nextControlName;
		internal static List<string> drawn = new List<string>();
		public static void SetNextControlName(string name) { nextControlName = name; }
		/// <summary>
		/// Records the pending control name and returns the text unchanged, unlike Unity, where the
		/// field is drawn and the returned string carries the user's edits.
		/// </summary>
		public static string TextField(Rect r, string text, int maxLength) { drawn.Add(nextControlName); return text; }
	}
	public static class Gizmos {
		public static Color color = Color.white;
		internal static List<(Vector3, Vector3, Color)> lines = new List<(Vector3, Vector3, Color)>();
		public static void DrawLine(Vector3 a, Vector3 b) { lines.Add((a, b, color)); }
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}

namespace UnityEngine.Rendering {
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}
	public static class SceneManager {
		internal static string active = "";
		public static Scene GetActiveScene() { return new Scene { name = active }; }
		public static void LoadScene(string name) { Engine.pendingScene = name; }
	}
}
