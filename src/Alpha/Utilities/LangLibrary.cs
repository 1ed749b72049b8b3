/*
 * Localization lookups that fall back to the key itself when no text exists, plus plural word
 * choice: Russian uses one/few/many by last digits (21 gives one, 23 few, 12 many), and other
 * languages use one only for exactly 1.
 */
using UnityEngine;
using SmartLocalization;

public static class LangLibrary
{

    public static string GetText(string key)
    {
        var value = LanguageManager.Instance.GetTextValue(key);
        return string.IsNullOrEmpty(value) ? key : value;
    }

    public static AudioClip GetTutorial(string name)
    {
        // Voice clips are stored per player language folder.
        return SoundManager.Instance.GetClip(string.Format("Audio/Tutorial/{0}/{1}", Alpha.Player.RealPlayer.Language, name));
    }

    public static string GetPassionText(Faction faction, int who)
    {
        var key = string.Format("Passion.{0}{1}", faction.KeyName, who);
        // "Passion.Text" is a format string that wraps the faction and variant line.
        return string.Format(GetText("Passion.Text"), GetText(key));
    }

    public static string GetNumeral(int num, string one, string few, string many)
    {
        if(Alpha.Player.RealPlayer.Language == "ru-RU")
        {
            var tens = num % 100;
            if (tens >= 11 && tens <= 14) return GetText(many);
            var res = num % 10;
            if (res == 1) return GetText(one);
            if (res > 1 && res < 5) return GetText(few);
            return GetText(many);
        }
        else
        {
            if (num == 1) return GetText(one);
            return GetText(many);
        }
    }
}
