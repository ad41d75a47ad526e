// Replacement for the SmartLocalization asset: LanguageManager reads <Application.dataPath>/Localization/<code>.txt,
// one key=value a line, and tells its listeners when the language changes.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization {
	public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

	public class LanguageManager : MonoBehaviour {
		static LanguageManager instance;
		Dictionary<string, string> texts = new Dictionary<string, string>();
		public string CurrentLanguage { get; private set; }
		public event ChangeLanguageEventHandler OnChangeLanguage;

		public static bool HasInstance { get { return instance != null; } }
		public static LanguageManager Instance {
			get {
				if (instance == null) {
					GameObject go = new GameObject("LanguageManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<LanguageManager>();
					instance.Load("en");
				}
				return instance;
			}
		}

		static string PathOf(string code) { return Path.Combine(Application.dataPath, "Localization", code + ".txt"); }

		/// <summary>
		/// Reads a plain key=value text file with File.ReadAllLines. SmartLocalization itself loads
		/// its languages as Unity resources, not as files under Application.dataPath.
		/// </summary>
		bool Load(string code) {
			if (!File.Exists(PathOf(code))) return false;
			texts.Clear();
			foreach (string line in File.ReadAllLines(PathOf(code))) {
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
			}
			CurrentLanguage = code;
			return true;
		}

		// Un code inconnu garde la langue actuelle.
		public void ChangeLanguage(string code) {
			if (Load(code) && OnChangeLanguage != null) OnChangeLanguage(this);
		}

		public string GetTextValue(string key) {
			string value;
			return texts.TryGetValue(key, out value) ? value : null;
		}
	}
}
