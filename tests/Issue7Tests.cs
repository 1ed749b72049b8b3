/*
 * Drives the main menu and its screens through the Program host. Each test boots a fresh save
 * folder, sends text commands such as tap, drag, wait and back, and checks the scene objects, the
 * player's fields and the text that Program.Show prints. Boot rebuilds Player.RealPlayer before
 * Program.Boot, and a second Boot on the same folder shows what a restart brings back. Do expects
 * every command to print nothing, so commands that print, like quit or back on the main menu, go
 * through Program.Command directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alpha;
using Facebook.Unity;
using SmartLocalization;
using TouchScript;
using UnityEngine;
using uxLib.GameCenter;
using Xunit;

public class Issue7Tests
{
    /// <summary>
    /// A path under the temp directory named by a fresh GUID, so each call names a folder no other
    /// test uses.
    /// </summary>
    static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "Issue7Tests", Guid.NewGuid().ToString("N"));
    }

    // a start of the app as a fresh process has it: no player in memory yet
    static void Boot(string save)
    {
        // Replacing the player first keeps values set by an earlier test or boot from carrying
        // over, since the game holds the player in a static.
        Player.RealPlayer = new Player();
        Program.Boot(save);
    }

    static void Do(params string[] lines)
    {
        // Any output from a command fails the test at that command.
        foreach (var line in lines)
            Assert.Equal("", Program.Command(line));
    }

    [Fact]
    public void StartLoadsTheSavedPlayerStartsTheServicesAndOpensTheMainMenu()
    {
        var save = NewSave();
        Boot(save);
        Player.RealPlayer.Language = "ru-RU";
        Player.RealPlayer.MusicEnabled = false;
        // Quitting ends the first run; the second Boot on the same folder must bring back the
        // Russian language and the disabled music.
        Assert.Equal("the game quit\n", Program.Command("quit"));

        var log = new List<string>();
        // Engine.Log collects log lines only during this boot, where the services report starting,
        // and is set back to null right after.
        Engine.Log = log.Add;
        Boot(save);
        Engine.Log = null;

        Assert.Equal("ru-RU", Player.RealPlayer.Language);
        Assert.Equal("Настройки", LangLibrary.GetText("Settings.Title"));
        // The music is the one looping AudioSource on SoundManager; Single fails unless there is
        // exactly one, and MusicEnabled false must leave it muted.
        var music = GameObject.Find("SoundManager").GetComponents<AudioSource>().Single(s => s.loop);
        Assert.True(music.mute);
        Assert.Equal(33, uxGameCenter.Instance.Achievements.Count);
        Assert.Contains("Play Games: signed in", log);
        Assert.Contains("Flurry: session started", log);
        Assert.Equal(1, AppConfigurator.Instance.InterstitialStage);
        Assert.True(FB.IsInitialized);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenu>());
        // Show lists the tappable objects; the menu offers Buttons, which starts a game, and
        // Facebook.
        Assert.Contains("tap: Buttons, Facebook", Program.Show());
    }

    [Fact]
    public void PlayOpensTheGame()
    {
        Boot(NewSave());
        Do("tap Buttons");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Gameplay>());
        Assert.Null(UnityEngine.Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void InfoShowsTheBriefingAndOkClosesIt()
    {
        Boot(NewSave());
        Do("tap infoButton");
        Assert.Contains("\"" + LangLibrary.GetText("Game.Info1") + "\"", Program.Show());
        // wait 1 gives the briefing time to close before Show is checked.
        Do("tap OK", "wait 1");
        Assert.DoesNotContain("\"Briefing\"", Program.Show());
    }

    [Fact]
    public void StatisticsListsThePlayersStatsScrollsAndGoesBack()
    {
        Boot(NewSave());
        Player.RealPlayer.Revolutions = 7;
        Player.RealPlayer.MoneyFromOil = 1234567;
        Player.RealPlayer.DataRoot.SetInt32("Achievement.Thinker", 500, true);
        Do("tap statsButton");
        var screen = Program.Show();
        // Show prints a value and, indented below it, its caption.
        Assert.Contains("\"7\"\n  \"Revolutions\"", screen);
        // One achievement counts as reached out of 33, from the Thinker value of 500 set above.
        Assert.Contains("\"1 / 33\"", screen);
        // The oil money row starts below the visible list, which Show marks as off screen;
        // thousands are separated by dots.
        Assert.Contains("\"1.234.567\" (off screen)", screen);

        // Dragging the list brings that row into view, so the marker is gone and the value ends
        // its line.
        Do("drag Scroll 0 1500");
        Assert.Contains("\"1.234.567\"\n", Program.Show());

        Do("tap Back");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Statistic>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void AchievementsListsEveryAchievementWithItsProgressAndGoesBack()
    {
        Boot(NewSave());
        Player.RealPlayer.DataRoot.SetInt32("Achievement.Thinker", 500, true);
        Player.RealPlayer.DataRoot.SetInt32("Achievement.Brain", 19, true);
        Do("tap AchievementsButton");

        var screen = Program.Show();
        var achievements = uxGameCenter.Instance.Achievements;
        for (int i = 0; i < achievements.Count; i++)
            Assert.Contains("\"" + LangLibrary.GetText(((Achievement)achievements[i]).Caption) + "\"", screen);
        Func<string, Color> back = name => GameObject.Find(name).transform.FindChild("Back").GetComponent<KSprite>().Color;
        // Thinker at 500 shows a bright gold back; Brain at 19 stays gray.
        Assert.Equal(Palette.GoldBright, back("Thinker"));
        Assert.Equal(Palette.AchievementGray, back("Brain"));

        Do("tap Back");
        Assert.Null(UnityEngine.Object.FindObjectOfType<AllAchievements>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenu>());
    }

    [Fact]
    public void SettingsSwitchTheLanguageLiveAndTheGraphicsAndShowTheVersion()
    {
        var save = NewSave();
        Boot(save);
        Do("tap settingsButton");
        Assert.Contains("\"v " + uxAssembly.Instance.ProductVersion + "\"", Program.Show());

        // Switching the language relabels the open dialog at once, in the order title, sound,
        // music, graphics and graphics level.
        Do("tap RU");
        Assert.Contains("\"Настройки\"\n  \"Звук\"\n  \"Музыка\"\n  \"Графика\"\n  \"Высокая\"", Program.Show());
        Do("tap EN");
        Assert.Contains("\"Settings\"\n  \"Sound\"\n  \"Music\"\n  \"Graphics\"\n  \"High\"", Program.Show());
        // In Russian the graphics button switches from high to simple.
        Do("tap RU", "tap GraphicButton");
        Assert.Contains("GraphicButton \"Простая\"", Program.Show());
        // OK closes the dialog; quitting and booting again on the same folder shows that both
        // choices were kept.
        Do("tap OK");
        Program.Command("quit");

        Boot(save);
        Assert.True(Player.RealPlayer.SimpleGraphic);
        Assert.Equal("ru-RU", Player.RealPlayer.Language);
    }

    [Fact]
    public void FacebookLogsInWithAMarkAndASecondPressOffersLogout()
    {
        Boot(NewSave());
        Assert.False(FB.IsLoggedIn);
        // wait 2 gives the login time to complete.
        Do("tap Facebook", "wait 2");
        Assert.True(FB.IsLoggedIn);
        Assert.Contains("Connected", Program.Show());
        // an init once the SDK is up still calls back; the player's best score before their data has come fails
        bool initialized = false, submitted = true;
        FacebookHelper.Init(() => initialized = true);
        FacebookHelper.User = null;
        FacebookHelper.SubmitScores(callback: ok => submitted = ok);
        Assert.True(initialized);
        Assert.False(submitted);

        // A second press while logged in asks to log out; the Yes button is tapped by its
        // localized caption.
        Do("tap Facebook");
        Assert.Contains("\"" + LangLibrary.GetText("Logout.Yes") + "\"", Program.Show());
        Do("tap " + LangLibrary.GetText("Logout.Yes"), "wait 2");
        Assert.False(FB.IsLoggedIn);
        Assert.DoesNotContain("Connected", Program.Show());
    }

    [Fact]
    public void BackClosesTheDialogLeavesTheScreenAndQuitsOnTheMainMenu()
    {
        Boot(NewSave());
        // back closes the settings dialog, then back leaves statistics for the main menu; on the
        // main menu back quits and prints.
        Do("tap settingsButton", "back");
        Assert.Null(UnityEngine.Object.FindObjectOfType<SettingsDialog>());
        Do("tap statsButton", "back");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Statistic>());
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenu>());
        Assert.Equal("the game quit\n", Program.Command("back"));
    }

    [Fact]
    public void BackWhileADialogComesInNeitherClosesItNorReachesTheMenu()
    {
        Boot(NewSave());
        // The tap goes straight to TouchManager and only 0.3 seconds run, so the briefing is still
        // coming in when Escape is pressed; two seconds later it must be open, with no quit
        // requested.
        TouchManager.Tap(GameObject.Find("infoButton"));
        Engine.Run(0.3f);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(2);
        Assert.False(Application.IsQuitRequested);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<SpriteMessage>());

        // Once the dialog has arrived, back closes it without quitting.
        Do("back", "wait 2");
        Assert.Null(UnityEngine.Object.FindObjectOfType<SpriteMessage>());
        Assert.False(Application.IsQuitRequested);
    }

    [Fact]
    public void EveryEnglishStringHasARussianOne()
    {
        // A key is the text before the first '=' on each line; lines starting with # or without
        // '=' are skipped. Every English key needs a Russian one, while extra Russian keys are
        // allowed.
        Func<string, IEnumerable<string>> keys = language => File.ReadAllLines(Path.Combine(Resources.Root, "Localization", language + ".txt"))
            .Where(l => !l.StartsWith("#") && l.Contains('=')).Select(l => l.Substring(0, l.IndexOf('=')));
        Assert.Empty(keys("en-US").Except(keys("ru-RU")));
    }
}
