using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alpha;
using com.uxlib.gamecenter.googleplay;
using com.uxlib.notifications;
using uxLib.GameCenter;
using UnityEngine;
using Xunit;

public class Issue10Tests
{
    /// <summary>
    /// A Guid-named folder per call, so no test reads or overwrites another test's save.
    /// </summary>
    static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "Issue10Tests", Guid.NewGuid().ToString("N"));
    }

    // a start of the app on that save; a new player past the first tutorials when asked
    static Player Boot(string save, bool pastTutorials = false)
    {
        // A new Player is put in place before Program.Boot, so the boot fills this instance and
        // not one left over from an earlier test.
        var player = Player.RealPlayer = new Player();
        // The flags are cleared before Program.Boot runs, so the game starts as it would for a
        // player past these tutorials.
        if (pastTutorials)
        {
            player.IsMainTutorial = false;
            player.IsQuestionTutorial = false;
            player.IsReportTutorial = false;
            player.IsConsulTutorial = false;
            player.IsQuestTutorial = false;
            player.OilUpdateTutorial = false;
        }
        Program.Boot(save);
        return player;
    }

    static Achievement FindAchievement(string name)
    {
        // GetAchievementId turns the name into the Play Games id. The "as" cast yields null if the
        // entry is not an Achievement.
        return uxGameCenter.Instance.Achievements.Find(uxAssembly.Instance.GetAchievementId(name)) as Achievement;
    }

    [Fact]
    public void DailyQuestCompletesAndTheNextComesOnResume()
    {
        var player = Boot(NewSave(), true);
        // Quest 27 is expected to be the first daily quest for this player.
        Assert.Equal(27, QuestManager.Instance.CurrentQuest.Id);

        Program.Command("tap Buttons");
        Program.Command("wait 3");
        Program.Command("tap QuestButton");
        var panel = Program.Show();
        Assert.Contains("\"Gain 50 gold crosses\"", panel);
        Assert.Contains("\"0 / 50\"", panel);
        Assert.Contains("\"+4 advices\"", panel);
        // Only the tens of seconds is fixed: the countdown started a few seconds ago, so it reads
        // 23:59:5x.
        Assert.Contains("\"23:59:5", panel);
        Program.Command("tap QuestButton");

        // one gold cross short; the police at the gold line answer yes
        player.SetGoldCount(Factions.Instance.Police, 49);
        Factions.Instance.Police.Reputation = 10;
        Program.Command("tap Police");
        Program.Command("wait 6");
        Program.Command("tap YesButton");
        Program.Command("wait 10");
        Program.Command("tap ContinueButton");
        Program.Command("wait 1");

        // The +4 is the reward the panel promised above.
        Assert.Equal(GameConst.STARTING_CONSUL + 4, player.Consul);
        Assert.Equal(1, FindAchievement("Performer").Value);
        // The next quest is a day after completion. The 0.1 hour of slack covers the seconds the
        // commands waited.
        Assert.InRange(player.NextQuestTime, player.SafeUtcNow.AddHours(23.9), player.SafeUtcNow.AddDays(1));
        // The finished quest stays on screen for a few seconds before CurrentQuest is cleared.
        Program.Command("wait 6");
        Assert.Null(QuestManager.Instance.CurrentQuest);
        Program.Command("tap QuestButton");
        Assert.Contains("\"A new task is coming\"", Program.Show());
        Program.Command("back");

        // the day is over while the app is away
        Program.Command("pause");
        // Setting NextQuestTime a minute into the past while paused stands for the day running
        // out. Resume must then hand out the next quest.
        player.NextQuestTime = player.SafeUtcNow.AddMinutes(-1);
        Program.Command("resume");

        var quest = QuestManager.Instance.CurrentQuest;
        Assert.NotNull(quest);
        Assert.False(QuestControl.Instance.IsHidden);
        // The reward depends on the quest drawn, so the expected text is built from quest.Reward.
        Assert.Contains(string.Format("\"+{0} ", quest.Reward), Program.Show());
    }

    [Fact]
    public void AchievementsCountCompleteAndReachPlayGames()
    {
        var save = NewSave();
        // The Play Games record is static, so it is emptied here. The check below then only sees
        // this test's report.
        GameCenterHelper.Achievements.Clear();
        var player = Boot(save, true);
        player.DataRoot.SetInt32("Achievement.SayNo", 7, true);
        player.DataRoot.SetInt32("Achievement.Thinker", 7, true);
        player.DataRoot.SetInt32("Achievement.Plots", 10, true);
        // the last game spent five millions and earned Big spender; its result screen showed the money spent
        player.DataRoot.SetInt32("Achievement.BudgetMaster", 5000000, true);
        FindAchievement("BudgetMaster").Initialize(1f);
        // MoneySpend reads this key, as the next assert shows.
        player.DataRoot.SetInt32("Player.MoneySpend", 5000000);
        Assert.Equal(5000000, player.MoneySpend);

        Program.Command("tap Buttons");
        Program.Command("wait 3");
        var sayNo = FindAchievement("SayNo");
        // SayNo's stored 7 starts again at 0 in a new game, while Thinker keeps its 7. Plots at 10
        // and BudgetMaster count as gained.
        Assert.Equal(0, sayNo.Value);
        Assert.True(FindAchievement("Plots").IsGained);
        Assert.True(FindAchievement("BudgetMaster").IsGained);
        Assert.Equal(7, FindAchievement("Thinker").Value);

        // 14 leaves SayNo one No short of completion. The single NoButton tap below completes it.
        sayNo.Value = 14;
        Program.Command("tap Police");
        Program.Command("wait 6");
        Program.Command("tap NoButton");
        Program.Command("wait 2");

        // The No moves Thinker from 7 to 8.
        Assert.Equal(8, FindAchievement("Thinker").Value);
        Assert.True(sayNo.Completed);
        var dialog = Program.Show();
        Assert.Contains("\"New achievement\"", dialog);
        Assert.Contains("\"Mr. No\"", dialog);
        Program.Command("back");

        // the game ends: the result screen sends the progress to Play Games
        Program.Command("wait 2");
        Program.Command("tap ContinueButton");
        Program.Command("wait 3");
        Program.Command("tap MenuButton");
        Program.Command("wait 1");
        Program.Command("tap Button");
        Program.Command("wait 8");
        // A completed achievement is sent as 1f, keyed by its Play Games id.
        Assert.Equal(1f, GameCenterHelper.Achievements[uxAssembly.Instance.GetAchievementId("SayNo")]);

        Program.Command("back");
        Program.Command("wait 1");
        Program.Command("tap CloseButton");
        Program.Command("wait 3");
        Program.Command("tap AchievementsButton");
        Program.Command("wait 2");
        Assert.Contains("\"Mr. No\"", Program.Show());
        // The "Back" sprite's colour tells a gained achievement (GoldBright) from one not gained
        // (AchievementGray).
        Func<string, Color> back = name => GameObject.Find(name).transform.FindChild("Back").GetComponent<KSprite>().Color;
        Assert.Equal(Palette.GoldBright, back("SayNo"));
        Assert.Equal(Palette.AchievementGray, back("Thinker"));
    }

    // the advisor's voice: the last tutorial clip given to the sound manager
    static AudioSource Voice()
    {
        // This is null when no source holds a tutorial clip; the end of the test relies on that.
        return GameObject.Find("SoundManager").GetComponents<AudioSource>()
            .FirstOrDefault(s => s.clip != null && s.clip.name.StartsWith("dictator_tutorial"));
    }

    [Fact]
    public void MainTutorialSpeaksItsStepsOnceWithTheHand()
    {
        var save = NewSave();
        Boot(save);
        Program.Command("tap Buttons");
        var steps = new List<string>();
        var hands = new Dictionary<string, Vector3>();
        // 50 samples half a second apart: 25 seconds of the tutorial.
        for (int i = 0; i < 50; i++)
        {
            Program.Command("wait 0.5");
            // After 1.5 seconds the Police tap only opens the audience; the question comes later.
            if (i == 2)
            {
                Program.Command("tap Police");
                Assert.Equal(GameState.State.Audience, GameSession.Current.State.Type);
            }
            var voice = Voice();
            // A clip is recorded only while playing and when it differs from the last one. A step
            // heard over many samples is then listed once.
            if (voice != null && voice.isPlaying && (steps.Count == 0 || steps.Last() != voice.clip.name))
            {
                steps.Add(voice.clip.name);
            }
            // The hand's position is taken the first time it is seen under each step.
            if (TutorialHand.Instance != null && steps.Count > 0 && !hands.ContainsKey(steps.Last()))
            {
                hands[steps.Last()] = TutorialHand.Instance.transform.position;
            }
        }

        // Exactly clips 01 to 06, in order, each once.
        Assert.Equal(Enumerable.Range(1, 6).Select(n => "dictator_tutorial_0" + n), steps);
        Assert.Equal(new[] { "dictator_tutorial_03", "dictator_tutorial_04", "dictator_tutorial_06" }, hands.Keys.OrderBy(k => k));
        // Each hand must sit within 150 units (250 for the factions panel) of what it points at.
        Assert.InRange((hands["dictator_tutorial_03"] - GameObject.Find("Money").transform.position).magnitude, 0f, 150f);
        Assert.InRange((hands["dictator_tutorial_04"] - GameObject.Find("Turns").transform.position).magnitude, 0f, 150f);
        Assert.InRange((hands["dictator_tutorial_06"] - GameObject.Find("FractionsPanel").transform.position).magnitude, 0f, 250f);

        Program.Command("tap Police");
        Program.Command("wait 5");
        Assert.Equal(GameState.State.Question, GameSession.Current.State.Type);
        Assert.Equal("dictator_tutorial_07", Voice().clip.name);
        // This uses Unity's overloaded ==, which also counts a destroyed object as null;
        // Assert.Null would not.
        Assert.True(TutorialHand.Instance == null);
        Program.Command("pause");

        // The same save is booted without pastTutorials: the tutorial progress must come from the
        // save itself.
        Boot(save);
        Program.Command("tap Buttons");
        Program.Command("wait 5");
        Assert.Null(GameObject.Find("Tutor"));
        Assert.Null(Voice());
    }

    // a step asked for while the advisor is on his way out (an answer right after skipping him) still comes
    [Fact]
    public void StepAddedWhileTheAdvisorLeavesIsShown()
    {
        Boot(NewSave(), true);
        TutorialControl.Instance.AddStep("One", null);
        Program.Command("wait 1");
        TutorialControl.Instance.Skip();
        // Skip has started the advisor's exit, and "Two" is added while he is still leaving.
        TutorialControl.Instance.AddStep("Two", null);
        Program.Command("wait 2");
        Assert.Contains("\"Two\"", Program.Show());
    }

    // the advisor skipped as he appears: once he is gone the screen takes taps again
    [Fact]
    public void AdvisorSkippedAsHeAppearsGivesTouchBack()
    {
        Boot(NewSave(), true);
        TutorialControl.Instance.AddStep("One", null);
        // Tap returns true only if the tap was taken, here while the advisor is still appearing.
        Assert.True(TouchScript.TouchManager.Tap(GameObject.Find("Man")));
        Program.Command("wait 3");
        Assert.Null(GameObject.Find("Tutor"));
        Assert.True(SceneController.Instance.TouchEnabled);
    }

    [Fact]
    public void PauseSavesAndSchedulesResumeClears()
    {
        var save = NewSave();
        var player = Boot(save, true);
        Program.Command("tap Buttons");
        Program.Command("wait 3");

        Program.Command("pause");
        // The daily notice is due at 21:00 local time, today, or tomorrow if it is already 21:00
        // or later.
        var now = player.SafeUtcNow.ToLocalTime();
        var daily = new DateTime(now.Year, now.Month, now.Day, 21, 0, 0);
        if (now.Hour >= 21)
            daily = daily.AddDays(1);
        // The "u" format writes UTC as "yyyy-MM-dd HH:mm:ssZ", so both times are compared in UTC.
        Assert.Equal(new[]
        {
            "Notify.Quest at " + player.NextQuestTime.ToString("u") + ", badge 1: A new task is waiting for you, Mr. President!",
            "Notify.Daily at " + daily.ToUniversalTime().ToString("u") + ", badge 1: The factions are waiting for your audience!"
        }, LocalNotificationsHelper.Scheduled);

        Program.Command("resume");
        // Resume cancels every scheduled notification.
        Assert.Empty(LocalNotificationsHelper.Scheduled);

        Program.Command("pause");
        player = Boot(save);
        // InGameTicks above zero after a fresh boot shows that the pause saved the play time.
        Assert.True(player.InGameTicks > 0);
        Assert.Equal(GameState.State.Audience, GameSession.Current.State.Type);
    }

    // the clock the game keeps (Player.LastDateTime) says it is 22:00 tomorrow in Los Angeles (06:00 the day after in
    // UTC): the daily comes the day after, at 21:00 local time
    [Fact]
    public void DailyNotificationAfterNineGoesToTheNextDay()
    {
        // On Unix, .NET takes the local zone from TZ. The old value is kept so the finally block
        // can restore it, or remove TZ if it was unset (null).
        var zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "America/Los_Angeles");
        // TimeZoneInfo caches the local zone, so the cache is cleared for the new TZ to take
        // effect.
        TimeZoneInfo.ClearCachedData();
        try
        {
            DailyAfterNine();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            // The cache is cleared again so later tests run in the host's own zone.
            TimeZoneInfo.ClearCachedData();
        }
    }

    static void DailyAfterNine()
    {
        // Tomorrow at 22:00 local, in UTC.
        var late = DateTime.Today.AddDays(1).AddHours(22).ToUniversalTime();
        Player.RealPlayer = new Player();
        Player.RealPlayer.DataRoot.SetInt64("Player.LastDateTime", late.Ticks);
        var save = NewSave();
        Directory.CreateDirectory(save);
        // Storage.Save writes under persistentDataPath, so the save file lands in this folder
        // before any boot.
        Application.persistentDataPath = save;
        Storage.Save((Core.Extensions.DataTree)Player.RealPlayer.DataRoot, Player.FILE_NAME);

        // A fresh Player makes the boot load the stored clock instead of reusing the one just
        // written.
        Player.RealPlayer = new Player();
        Program.Boot(save);
        Program.Command("pause");

        // 22:00 is past 21:00, so the notice moves to the following day: the day after tomorrow at
        // 21:00.
        var daily = DateTime.Today.AddDays(2).AddHours(21).ToUniversalTime();
        Assert.Contains("Notify.Daily at " + daily.ToString("u") + ", badge 1: The factions are waiting for your audience!",
            LocalNotificationsHelper.Scheduled);
    }

    // gold crosses are counted as a report row crosses the gold line, not for the ones it had
    [Fact]
    public void ReportCountsOnlyTheGoldCrossesWon()
    {
        Boot(NewSave(), true);
        var player = Player.RealPlayer;
        var police = Factions.Instance.Police;
        var row = new GameObject("Row").AddComponent<FactionReport>();
        FactionReport.Height = 200;
        police.Reputation = 9;
        row.Create(police, Color.white);

        // UpdateValue returns the new reputation. 9 + 3 = 12 passes 11 and 12, so it counts two
        // gold crosses.
        police.Reputation = row.UpdateValue(3);
        Assert.Equal(2, player.GetGoldCount(police));
        // Dropping to 11 and climbing back to 12 crosses the line again: the count goes from 2 to
        // 3.
        police.Reputation = row.UpdateValue(-1);
        police.Reputation = row.UpdateValue(1);
        Assert.Equal(3, player.GetGoldCount(police));
        Assert.Equal(3, player.GoldCrossGained);

        var family = new GameObject("Row").AddComponent<FactionReport>();
        Factions.Instance.Family.Reputation = -1;
        family.Create(Factions.Instance.Family, Color.white);
        // The returned value is -1 + 4 = 3.
        Assert.Equal(3, family.UpdateValue(4));
        Assert.Equal(3, family.Items.Count);
    }
}
