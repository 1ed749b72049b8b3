/*
 * Drives the booted app end to end through text commands such as tap, wait and pause, with a new
 * save folder path for each test. Boot and StartGame bring it to the main menu or into gameplay,
 * and AppodealHelper records the ads that were shown and whether a rewarded video counts as
 * watched. The ad tests switch shared flags and put them back in finally blocks, so later tests
 * start from the same state.
 */
using System;
using System.IO;
using System.Linq;
using Alpha;
using com.uxlib.ads.appodeal;
using UnityEngine;
using Xunit;

public class RestTests
{
    static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "RestTests", Guid.NewGuid().ToString("N"));
    }

    // a first start of the app: a new player, the boot scene, the main menu
    static void Boot(string save)
    {
        Player.RealPlayer = new Player();
        Program.Boot(save);
        // Ads shown while booting are cleared so that each assert counts only what the test itself
        // triggered.
        AppodealHelper.Shown.Clear();
    }

    // the play button's way into the game, past the first tutorial
    static void StartGame()
    {
        Player.RealPlayer.IsMainTutorial = false;
        Help.ResetGame();
        SceneTranslatorManager.Instance.SwitchScene("Gameplay", new LinearSceneTranslator(LinearSceneTranslator.Type.Left));
        Engine.Run(5);
    }

    [Fact]
    public void MuteSettingsSurviveARestart()
    {
        // The same path is booted twice, so the second boot reads what the first one wrote when it
        // paused.
        var save = NewSave();
        Boot(save);
        Program.Command("tap settingsButton");
        Program.Command("wait 2");
        Program.Command("tap Sfx");
        Program.Command("tap Bgm");
        Program.Command("pause");

        Boot(save);

        Assert.True(SoundManager.Instance.MuteSfx);
        Assert.True(SoundManager.Instance.MuteMusic);
        // The looping source is the music; the test expects it to keep playing while muted instead
        // of stopping.
        var music = GameObject.Find("SoundManager").GetComponents<AudioSource>().Single(s => s.loop);
        Assert.True(music.isPlaying);
        Assert.True(music.mute);
    }

    [Fact]
    public void StagedInterstitialShowsOnItsStageOnly()
    {
        // Turns ads on through a shared singleton, which is why finally turns them off again.
        uxAssembly.Instance.IsFree = true;
        try
        {
            Boot(NewSave());
            StartGame();
            Assert.Equal(GameState.State.Audience, GameSession.Current.State.Type);
            Assert.Equal(new[] { "Interstitial" }, AppodealHelper.Shown);

            Program.Command("tap Police");
            Program.Command("wait 5");

            Assert.Equal(GameState.State.Question, GameSession.Current.State.Type);
            // The list still holds only the one interstitial from the Audience stage, so moving to
            // the Question stage must not show another.
            Assert.Equal(new[] { "Interstitial" }, AppodealHelper.Shown);
        }
        finally
        {
            uxAssembly.Instance.IsFree = false;
        }
    }

    [Fact]
    public void RewardedVideoPaysOnlyWhenWatched()
    {
        Boot(NewSave());
        StartGame();
        int money = GameSession.Current.Money;
        try
        {
            AppodealHelper.VideoWatched = false;
            Program.Command("tap Vungle");
            Program.Command("wait 3");
            // An unwatched video leaves money unchanged, though it still counts as shown.
            Assert.Equal(money, GameSession.Current.Money);

            AppodealHelper.VideoWatched = true;
            Program.Command("tap Vungle");
            Program.Command("wait 3");
            // A watched video pays 50000, and both tries appear in Shown.
            Assert.Equal(money + 50000, GameSession.Current.Money);
            Assert.Equal(new[] { "RewardedVideo", "RewardedVideo" }, AppodealHelper.Shown);
        }
        finally
        {
            AppodealHelper.VideoWatched = true;
        }
    }
}
