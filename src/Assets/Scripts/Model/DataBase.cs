/*
 * Loads all the questions once, on first use of Instance, from a JSON file under Resources.Root.
 * Factions then filter this list by their id and question type.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The questions of every faction, read from Resources/Data/Questions.json.
/// </summary>
public class DataBase
{
    private const string QUESTIONS_PATH = "Data/Questions.json";

    private static DataBase _instance;
    public static DataBase Instance
    {
        get
        {
            if (_instance == null)
                _instance = new DataBase();
            return _instance;
        }
    }

    public List<Question> Questions { get; private set; }

    private DataBase()
    {
        string json = File.ReadAllText(Path.Combine(Resources.Root, QUESTIONS_PATH));
        // IncludeFields lets the serializer fill public fields of Question as well as properties.
        Questions = JsonSerializer.Deserialize<List<Question>>(json, new JsonSerializerOptions { IncludeFields = true });
    }
}
