using System.IO;

/// <summary>
/// A component that SaveManager writes to and reads from the save file.
/// </summary>
public interface ISaveable {
	void Save(BinaryWriter writer);
	void Load(BinaryReader reader);
}
