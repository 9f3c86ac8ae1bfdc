using System.IO;
using UnityEngine;

/// <summary>
/// Keeps a RoomContainerList as a JSON file in the game's data folder.
/// </summary>
public class FileController
{
    RoomContainerList list;
    string path;

    public FileController(string name)
    {
        path = Path.Combine(Application.persistentDataPath, name + ".json");
    }

    public FileController(RoomContainerList list, string name) : this(name)
    {
        this.list = list;
    }

    public void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(path, JsonUtility.ToJson(list));
    }

    /// <summary>
    /// Null when there is no file.
    /// </summary>
    public RoomContainerList Load()
    {
        if (!File.Exists(path))
            return null;
        return JsonUtility.FromJson<RoomContainerList>(File.ReadAllText(path));
    }
}
