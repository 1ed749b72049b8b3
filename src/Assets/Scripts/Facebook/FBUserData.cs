using System;
using NiceJson;
using UnityEngine;

/// <summary>
/// A Facebook user as the graph answers: id, score and picture. Sorted, the best score comes first.
/// </summary>
public class FBUserData : IComparable<FBUserData>
{
    public string Id;
    public int Score;
    public Texture2D Picture;

    public FBUserData(JsonNode json)
    {
        // Only the id is read here; Score and Picture are filled in by the caller.
        Id = json.GetString("id", null);
    }

    /// <summary>
    /// Compares other to this, so ascending sort puts the highest score first.
    /// </summary>
    public int CompareTo(FBUserData other)
    {
        return other.Score.CompareTo(Score);
    }
}
