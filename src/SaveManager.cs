using UnityEngine;
using System.Collections.Generic;
using FullInspector;
using System.IO;
using Soomla.Levelup;

/// <summary>
/// Writes and reads every entry in saveManagers in list order, so both methods must see the same
/// list in the same order.
/// </summary>
public class SaveManager : BaseBehavior {

	public List<MonoBehaviour> saveManagers;

	// Use this for initialization
	void Start () {

	}

	public void Save(){
		// Writes a temporary file and copies it over the save only once every entry is written, so
		// a save that throws leaves the previous one whole.
		string path = Application.persistentDataPath + "\\wd_save.bin";
		using FileStream stream = new FileStream(path + ".tmp",FileMode.Create);
		BinaryWriter writer = new BinaryWriter(stream);
		// Each entry is cast to ISaveable and throws InvalidCastException if it does not implement
		// that interface.
		foreach(ISaveable saveable in saveManagers) {
			saveable.Save(writer);
		}
		stream.Close();
		File.Copy(path + ".tmp", path, true);
		File.Delete(path + ".tmp");
	}

	public void Load() {
		// FileMode.Open throws when no save file exists yet.
		using FileStream stream = new FileStream(Application.persistentDataPath + "\\wd_save.bin",FileMode.Open);
		BinaryReader reader = new BinaryReader(stream);
		foreach(ISaveable saveable in saveManagers) {
			saveable.Load(reader);
		}
		stream.Close();
		// Records the level that is current once the loaders have run.
		PlayerPrefs.SetString("savedLevel", LevelManager.Instance.CurrentLevel().ID);
		PlayerPrefs.Save();
	}
}
