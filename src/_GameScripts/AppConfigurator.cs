using System.IO;
using NiceJson;
using UnityEngine;

/// <summary>
/// The game's configuration (Resources/Settings/AppConfig.json).
/// </summary>
public class AppConfigurator : MonoBehaviour
{
    private const string CONFIG_PATH = "Settings/AppConfig.json";

    private static AppConfigurator _instance;

    /// <summary>
    /// The stage of a turn at which the staged interstitial shows
    /// </summary>
    public int InterstitialStage;

    public static AppConfigurator Instance
    {
        get
        {
            if (_instance == null)
                _instance = new GameObject("AppConfigurator").AddComponent<AppConfigurator>();

            return _instance;
        }
    }

    public void Load()
    {
        JsonNode config = JsonNode.ParseJsonString(File.ReadAllText(Path.Combine(Resources.Root, CONFIG_PATH)));
        InterstitialStage = config.GetInt("InterstitialStage", InterstitialStage);
    }
}
