using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves and loads the player's data and the game session. A save is written aside first and then takes the
/// place of the last one, which stays as the backup.
/// </summary>
public static class Storage
{
    private const string TEMP = ".tmp";
    private const string BACKUP = ".bak";

    private static readonly IStorage _files = new FileStorage();

    public static void Save(ISerializable data, string name)
    {
        using (var writer = new BinaryWriter(_files.CreateFile(name + TEMP)))
        {
            data.Serialize(writer);
        }
        if (_files.FileExist(name))
            _files.MoveFile(name, name + BACKUP);
        _files.MoveFile(name + TEMP, name);
    }

    /// <summary>
    /// Reads the save (or its backup) into data; false when there is none or it is broken
    /// </summary>
    public static bool Load(ISerializable data, string name, bool backup = false)
    {
        if (backup)
            name += BACKUP;
        if (!_files.FileExist(name))
            return false;

        try
        {
            using (var reader = new BinaryReader(_files.OpenFile(name, FileMode.Open)))
            {
                data.Deserialize(reader);
            }
            return true;
        }
        catch (Exception ex)
        {
            Debug.Log(string.Format("Loading {0} failed: {1}", name, ex.Message));
            return false;
        }
    }

    public static void Delete(string name)
    {
        if (_files.FileExist(name))
            _files.DeleteFile(name);
        if (_files.FileExist(name + BACKUP))
            _files.DeleteFile(name + BACKUP);
    }

    public static bool FileExists(string name)
    {
        return _files.FileExist(name);
    }

    /// <summary>
    /// Completes the saves cut off between their two moves: the written file takes its place
    /// </summary>
    public static void FixLoadingIssues()
    {
        if (!Directory.Exists(Application.persistentDataPath))
            return;

        foreach (var path in Directory.GetFiles(Application.persistentDataPath, "*" + TEMP))
        {
            string temp = Path.GetFileName(path);
            string name = temp.Substring(0, temp.Length - TEMP.Length);
            if (_files.FileExist(name))
                _files.DeleteFile(temp);
            else
                _files.MoveFile(temp, name);
        }
    }
}
