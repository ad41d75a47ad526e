/*
 * Keeps one persistent game-state object across scene loads and stores a small progress file.
 * Awake makes the first instance the static control and destroys later copies. Save and Load
 * exchange the level name and the SoundControl music name, each as UTF-8 Base64 text, plus the
 * phase integer, in a fixed order in data.dat under Application.dataPath; Delete removes that
 * file.
 */
using UnityEngine;
using System;
using System.IO;

public class DataControl : MonoBehaviour {

	public static DataControl control;
	public float totaTime;

	public string nomLevel;
    public int numWorld;
    public int phase;

	public string languageCode = string.Empty;


	public bool levelsFinished;
	public bool bonusLevelsFinished;
	public int nbDeath;

	public bool fullscreen;
	public int screenWidth;
	public int screenHeight;

	// Use this for initialization
	void Awake () {
		if (control == null) {
			Bibliotheque.fillEmptyDictionary();
			DontDestroyOnLoad (gameObject);
			control = this;
		} else if (control != this) {
			Destroy (gameObject);
		}



		// Runs on every Awake, including on a duplicate that Destroy only removes later in the
		// frame.
		Bibliotheque.refillDictionary();
	}

	void Start () {
        Application.targetFrameRate = 120;
	}

    public void Save(){
        // File.Create overwrites any existing file, and closing the writer also closes this
        // stream.
        FileStream file = File.Create(Application.dataPath + "/data.dat");
        BinaryWriter writer = new BinaryWriter(file);

        PlayerData play = new PlayerData();

        byte[] toSaveNomLevel = System.Text.Encoding.UTF8.GetBytes(this.nomLevel);
        byte[] toSaveNomMusic = System.Text.Encoding.UTF8.GetBytes(SoundControl.control.nameMusicChambre);
        
        play.nomLevel = Convert.ToBase64String(toSaveNomLevel);
        play.nomMusic = Convert.ToBase64String(toSaveNomMusic);
        play.phase = this.phase;

        // Write(string) prefixes each string with its length, letting Load read the fields back
        // with ReadString in exactly this order; a level named ab is stored as YWI=.
        writer.Write(play.nomLevel);
        writer.Write(play.nomMusic);
        writer.Write(play.phase);
        writer.Close();
    }

    public void Load(){
        if(File.Exists(Application.dataPath + "/data.dat")){
            FileStream file = File.Open(Application.dataPath + "/data.dat", FileMode.Open);
            using BinaryReader reader = new BinaryReader(file);

            PlayerData play = new PlayerData();
            play.nomLevel = reader.ReadString();
            play.nomMusic = reader.ReadString();
            play.phase = reader.ReadInt32();
            reader.Close();

            byte[] toLoadNomLevel = System.Convert.FromBase64String(play.nomLevel);
            byte[] toLoadNomMusic = System.Convert.FromBase64String(play.nomMusic);
            this.nomLevel = System.Text.Encoding.UTF8.GetString(toLoadNomLevel);
            SoundControl.control.nameMusicChambre = System.Text.Encoding.UTF8.GetString(toLoadNomMusic);
            this.phase = play.phase;
            Debug.Log(phase);
        }
    }


    public void Delete(){
        if(File.Exists(Application.dataPath + "/data.dat")){
            File.Delete(Application.dataPath + "/data.dat");
        }
    }

	void OnApplicationQuit() {
		PlayerPrefs.DeleteKey("Screenmanager Is Fullscreen mode");
		PlayerPrefs.DeleteKey("Screenmanager Resolution Height");
		PlayerPrefs.DeleteKey("Screenmanager Resolution Width");
    }
}

/// <summary>
/// Only nomLevel, nomMusic and phase are written to or read from the file.
/// </summary>
[Serializable]
class PlayerData{

    public int currentLevel;
    public float totaTime;
    public string nomLevel = string.Empty;
    public string nomMusic = string.Empty;
    public int phase;

}
