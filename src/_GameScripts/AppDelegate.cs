/*
 * Handles the app lifecycle. ApplicationInit runs startup in order: storage repair, then the
 * player data load. Language and sound settings are read from that data. Achievements and the
 * leaderboard are registered before the game centre service starts and synchronises. The purchase,
 * ad, configuration, analytics, notification and social SDKs follow, with the game session loaded
 * last. SessionTicks marks when the current foreground period began. ApplicationResignActive adds
 * the elapsed time to the player's total, saves player and session, and schedules local
 * notifications. ApplicationBecomeActive restarts the clock and clears those notifications.
 */
using Alpha;
using Facebook.Unity;
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using uxLib;
using uxLib.Analytics;
using uxLib.GameCenter;
using uxLib.InAppPurchases;
using uxLib.Ads;

/// <summary>
/// App delegate.
/// </summary>
public class AppDelegate : AppDelegateBase
{
    /// <summary>
    /// In game ticks.
    /// </summary>
    public static long SessionTicks;

    protected internal override void ApplicationInit()
    {
        Storage.FixLoadingIssues();

        // Start of the current foreground period, in UTC ticks.
        SessionTicks = DateTime.UtcNow.Ticks;

        if (uxAssembly.Instance.IsFree)
            tk2dSystem.CurrentPlatform = "Free";

        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;

        // The player must be loaded before the language and sound settings below, which read from
        // it.
        var player = Player.RealPlayer;
        player.LoadFromFile();

		// Setup language
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(Player.RealPlayer.Language);

        SoundManager.Instance.MuteMusic = !player.MusicEnabled;
        SoundManager.Instance.MuteSfx = !player.SfxEnabled;
        KButton.ClickDefaultSfx = SoundManager.Instance.GetClip("Audio/SFX/ui_click");

        var achievements = uxGameCenter.Instance.Achievements;

        achievements.Add(new Achievement("BudgetMaster", 5000000, true));
        achievements.Add(new Achievement("SayNo", 15, true));
        achievements.Add(new Achievement("ForTheFreedom", 20));
        achievements.Add(new Achievement("ForThePeople", 10));
        achievements.Add(new Achievement("Thinker", 500));
        achievements.Add(new Achievement("TrueLeader", 25));
        achievements.Add(new Achievement("Traitor", 1, true));
        achievements.Add(new Achievement("Adored", 1));
        achievements.Add(new Achievement("OilKing", 25));
        achievements.Add(new Achievement("Brain", 20));
        achievements.Add(new Achievement("Plots", 10, true));
        achievements.Add(new Achievement("Performer", 10));
        achievements.Add(new Achievement("Untouchable", 25));
        // AllGold and the entry after it target the faction count; AudienceFactions adds one to
        // each per audience screen where every faction meets its reputation test.
        achievements.Add(new Achievement("AllGold", Factions.ORDER.Length));
        achievements.Add(new Achievement("Hitler", Factions.ORDER.Length));
        achievements.Add(new Achievement("Monarch", 30, true));
        achievements.Add(new Achievement("Punisher", 50));
        achievements.Add(new Achievement("StoneWall", 25));
        achievements.Add(new Achievement("XXX", 10, true));
        achievements.Add(new Achievement("Conqueror", 50));
        achievements.Add(new Achievement("Rich", 1500000, true));
        achievements.Add(new Achievement("EarthGold", 5000000));
        achievements.Add(new Achievement("ForTheArmy", 10, false, 1051, 1052, 1321));
        achievements.Add(new Achievement("ForThePolice", 5, false, 1098, 1099, 1100, 1101));
        achievements.Add(new Achievement("ForTheRiches", 10, false, 1139));
        achievements.Add(new Achievement("Victory", 10));
        achievements.Add(new Achievement("Hetero", 3, false, 1383, 1478));
        achievements.Add(new Achievement("Armageddon", 5, true));
        achievements.Add(new Achievement("Anarchy", 20));
        achievements.Add(new Achievement("Castro", 50));
        achievements.Add(new Achievement("BlackGold", 4, true));
        achievements.Add(new Achievement("SoRich", 50000000));
        achievements.Add(new Achievement("Peace", 1000));

        var leaderboards = uxGameCenter.Instance.Leaderboards;

        leaderboards.Add(new uxLeaderboard(uxAssembly.Instance.LeaderboardID_Turns));

		// Only completed achievements raise a share dialog, and only while
		// SynchronizationInProgress is false; changes arriving during synchronisation open none.
		uxGameCenter.Instance.AchievementChanged += (achievement) =>
        {
            var changed = achievement as Achievement;
            changed.Value = changed.Value;

            if(!uxGameCenter.Instance.SynchronizationInProgress && achievement.Completed)
            {
                SceneController.Instance.DialogsPool.ShowDialog(
                    Dialogs.ShareAchievementDialog(achievement as Achievement));
            }
        };
        // The change handler is attached before StartSdk and Synchronize, so changes raised during
        // startup already reach it.
        uxGameCenter.Instance.StartSdk();
        uxGameCenter.Instance.Synchronize();

        uxIapManager.Instance.AddVerifier(new uxIapLocalVerifier());
        uxIapManager.Instance.StartSdk();

        uxAppodeal.Instance.StartSdk();
        uxAppodeal.Instance.transform.parent = uxFoundation.Instance.transform;

        var configurator = AppConfigurator.Instance;
        configurator.transform.parent = uxFoundation.Instance.transform;
        configurator.Load();

        uxFlurry.Instance.StartSdk();

        uxLib.LocalNotifications.Instance.Init();

        // User data is requested only if the Facebook SDK reports an existing login once
        // initialisation completes.
        FacebookHelper.Init(() =>
        {
            if(FB.IsLoggedIn)
                FacebookHelper.RequestUserData();
        });

        // The session is created and loaded last, after every service above has started.
        GameSession.Current = new GameSession();
        GameSession.Current.Load();
    }

    /// <summary>
    /// Nothing happens on quit; saving is done in ApplicationResignActive.
    /// </summary>
    protected internal override void ApplicationQuit()
    {

    }

    protected internal override void ApplicationBecomeActive()
    {
        SessionTicks = DateTime.UtcNow.Ticks;

        // Returning to the foreground clears scheduled notifications. The quest panel is shown
        // when the quest check created a new quest, unless the quest tutorial is active.
        LocalNotifications.Instance.Clear();

        // Checking quests
        QuestManager.Instance.Update();
        if (QuestManager.Instance.NewQuestCreated && !Player.RealPlayer.IsQuestTutorial)
            QuestControl.Instance.Show();
    }

    protected internal override void ApplicationResignActive()
    {
        var player = Player.RealPlayer;

        // Adds this foreground period to the total; for example, 90 seconds in the foreground adds
        // 900000000 ticks at 100 ns each.
        player.InGameTicks += DateTime.UtcNow.Ticks - SessionTicks;

        player.SaveToFile(null, true);
        GameSession.Current.Save();

        // The quest reminder fires at player.NextQuestTime.
        LocalNotifications.Instance.ScheduleNotification(
            "Notify.Quest", LangLibrary.GetText("Notify.Quest"), 1, player.NextQuestTime);

        var utcNow = player.SafeUtcNow;
        var localNow = utcNow.ToLocalTime();
        // The daily reminder targets 21:00 local time: from 21:00 onward it is tomorrow's 21:00,
        // and earlier it is today's. Leaving at 22:30 schedules the next day at 21:00; leaving at
        // 09:15 schedules 21:00 the same day.
        if (localNow.Hour >= 21)
        {
            LocalNotifications.Instance.ScheduleNotification(
                "Notify.Daily",
                LangLibrary.GetText("Notify.Daily"),
                1,
                new DateTime(localNow.Year, localNow.Month, localNow.Day, 21, 0, 0).AddDays(1));
        }
        else
        {
            LocalNotifications.Instance.ScheduleNotification(
                "Notify.Daily", 
                LangLibrary.GetText("Notify.Daily"), 
                1,
                new DateTime(localNow.Year, localNow.Month, localNow.Day, 21, 0, 0));
        }
    }
}
