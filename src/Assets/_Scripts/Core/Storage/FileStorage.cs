/*
 * Maps every file name to a path inside Application.persistentDataPath and passes each call on to
 * System.IO.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// The game's files: one folder, Application.persistentDataPath.
/// </summary>
public class FileStorage : IStorage
{
    public Stream CreateFile(string name)
    {
        // Creating the folder first lets File.Create work when the folder does not exist yet;
        // File.Create empties any existing file.
        Directory.CreateDirectory(Application.persistentDataPath);
        return File.Create(PathOf(name));
    }

    public Stream OpenFile(string name, FileMode mode)
    {
        return File.Open(PathOf(name), mode);
    }

    public void DeleteFile(string name)
    {
        File.Delete(PathOf(name));
    }

    public void MoveFile(string source, string destination)
    {
        // The third argument lets the move overwrite an existing destination.
        File.Move(PathOf(source), PathOf(destination), true);
    }

    public bool FileExist(string name)
    {
        return File.Exists(PathOf(name));
    }

    private static string PathOf(string name)
    {
        return Path.Combine(Application.persistentDataPath, name);
    }
}
