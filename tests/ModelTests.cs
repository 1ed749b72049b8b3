/*
 * Round-trips the game's persistent model through files in a fresh temporary folder per test:
 * player settings, the whole session with its factions, global events and pending screen state, a
 * damaged save, and the police question pool. The constructor resets the engine, points the data
 * path at the new folder and starts a new game, so no test sees another's files or objects. Resume
 * saves and then runs Restart, which calls NewGame before Load; this order means every assert
 * reads objects rebuilt from the file rather than the ones the test changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alpha;
using UnityEngine;
using Xunit;

public class ModelTests
{
    public ModelTests()
    {
        Engine.Reset();
        // A new GUID folder per test instance keeps saves from earlier tests or runs out of the
        // way.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ModelTests", Guid.NewGuid().ToString("N"));
        Player.RealPlayer = new Player();
        NewGame();
    }

    [Fact]
    public void PlayerDataIsSavedAndLoadedBack()
    {
        var player = Player.RealPlayer;
        // Loading into the new player first starts it from whatever the empty folder gives, before
        // the test sets its own values.
        player.LoadFromFile();
        player.TotalTurns = 42;
        player.Language = "ru-RU";
        player.SimpleGraphic = true;
        player.NextQuestTime = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc);
        player.DataRoot.SetInt32("Achievement.Thinker", 7, true);
        player.SaveToFile();

        // A brand-new Player holds none of the values set above, so each one asserted below can
        // only have come back from the file.
        Player.RealPlayer = new Player();
        Player.RealPlayer.LoadFromFile();

        Assert.Equal(42, Player.RealPlayer.TotalTurns);
        Assert.Equal("ru-RU", Player.RealPlayer.Language);
        Assert.True(Player.RealPlayer.SimpleGraphic);
        Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc), Player.RealPlayer.NextQuestTime);
        Assert.Equal(7, Player.RealPlayer.DataRoot.GetInt32("Achievement.Thinker", 0));

        // the rated flag set with nothing else changed since the last save is saved too
        player = Player.RealPlayer;
        player.IsApplicationRated = true;
        player.SaveToFile();
        Player.RealPlayer = new Player();
        Player.RealPlayer.LoadFromFile();
        Assert.True(Player.RealPlayer.IsApplicationRated);
    }

    [Fact]
    public void SessionSurvivesSaveAndLoad()
    {
        var session = GameSession.Current;
        session.Money = 1234567;
        session.Turns = 17;
        session.RemovedQuestions.AddRange(new[] { 1001, 1051 });
        session.Marks.Add("Mark.1002.Yes");
        session.LastAudienceFaction = Factions.Instance.Riches;
        var police = Factions.Instance.Police;
        police.Reputation = 2;
        police.ActiveDisorder = new Disorder(Disorder.Types.Plot) { TurnsLeft = 0, DisorderHappend = true };
        Factions.Instance.Military.Jailed = 2;
        Factions.Instance.Military.JailedCounter = 1;
        GlobalEvents.Instance.Cataclysm.IsActive = true;
        GlobalEvents.Instance.Cataclysm.Parameter = 1;
        session.State = new GameState { Type = GameState.State.Report, Values = new Dictionary<string, SerializableValue>() };
        session.State.Values.Add("Type", (byte)ReportControl.Type.Audience);
        session.State.Values.Add("Cost", -300000);
        session.State.Values.Add("Consul", true);
        session.State.Values.Add("IsPlague", (bool?)null);

        Resume();

        session = GameSession.Current;
        Assert.Equal(1234567, session.Money);
        Assert.Equal(17, session.Turns);
        Assert.Equal(new[] { 1001, 1051 }, session.RemovedQuestions);
        Assert.Equal(new[] { "Mark.1002.Yes" }, session.Marks);
        Assert.Same(Factions.Instance.Riches, session.LastAudienceFaction);
        police = Factions.Instance.Police;
        Assert.Equal(2, police.Reputation);
        Assert.Equal(Disorder.Types.Plot, police.ActiveDisorder.Type);
        Assert.True(police.ActiveDisorder.DisorderHappend);
        // The aftermath is never set here; the test expects a loaded plot to carry Revolution.
        Assert.Equal(Disorder.Types.Revolution, police.ActiveDisorder.Aftermath);
        Assert.Equal(2, Factions.Instance.Military.Jailed);
        Assert.Equal(1, Factions.Instance.Military.JailedCounter);
        Assert.True(GlobalEvents.Instance.Cataclysm.IsActive);
        // FirstTurn is never set either; the test expects it to equal the 17 session turns at save
        // time.
        Assert.Equal(17, GlobalEvents.Instance.Cataclysm.FirstTurn);
        Assert.Equal(1, GlobalEvents.Instance.Cataclysm.Parameter);
        // Only Cataclysm was switched on, so War must load as inactive.
        Assert.False(GlobalEvents.Instance.War.IsActive);
        var values = session.State.Values;
        Assert.Equal(GameState.State.Report, session.State.Type);
        Assert.Equal(ReportControl.Type.Audience, (ReportControl.Type)(byte)values["Type"].Value);
        Assert.Equal(-300000, (int)values["Cost"].Value);
        Assert.True((bool)values["Consul"].Value);
        Assert.Null(values["IsPlague"].Value);
    }

    [Fact]
    public void BrokenSaveFallsBackToThePreviousOne()
    {
        GameSession.Current.Turns = 5;
        GameSession.Current.State = new GameState { Type = GameState.State.War };
        // Two saves are made so that one older save exists to fall back on.
        GameSession.Current.Save();
        GameSession.Current.Turns = 6;
        GameSession.Current.State = new GameState { Type = GameState.State.War };
        GameSession.Current.Save();
        // Three bytes over the current save file make it unreadable; the asserts then expect the
        // values from the first save, turns 5, rather than 6.
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, GameSession.FILE_NAME), new byte[] { 1, 2, 3 });

        Restart();

        Assert.Equal(5, GameSession.Current.Turns);
        Assert.Equal(GameState.State.War, GameSession.Current.State.Type);
    }

    [Fact]
    public void FactionNeverGetsAnAskedQuestion()
    {
        var asked = new HashSet<int>();
        for (int i = 0; i < 10; i++)
        {
            // Halfway through, an Audience state is saved and loaded, so the rest of the loop
            // checks that RemovedQuestions still keeps asked questions out after a restart.
            if (i == 4)
            {
                GameSession.Current.State = new GameState { Type = GameState.State.Audience, Values = new Dictionary<string, SerializableValue>() };
                Resume();
            }
            var questions = Factions.Instance.Police.Questions;
            Assert.DoesNotContain(questions, q => asked.Contains(q.Id));
            Assert.All(questions, q => Assert.Equal(Factions.Instance.Police.Id, q.FactionId));

            // Takes the middle entry, for example index 3 of 7, so that removals are not always
            // from one end of the list.
            var question = questions[questions.Count / 2];
            questions.Remove(question);
            // Removing from the live list only lasts until the next load; recording the id in the
            // session is what persists it.
            GameSession.Current.RemovedQuestions.Add(question.Id);
            asked.Add(question.Id);
        }

        Assert.Equal(asked.OrderBy(id => id), Factions.Instance.Police.Questions.Select(q => q.Id).OrderBy(id => id));
    }

    private static void NewGame()
    {
        GameSession.Current = new GameSession();
        // Nulling the singletons leaves nothing from before the load for the following reads to
        // pick up.
        Factions.Instance = null;
        GlobalEvents.Instance = null;
    }

    // Saves the session as pausing the app does and loads it as the next start does.
    private static void Resume()
    {
        GameSession.Current.Save();
        Restart();
    }

    private static void Restart()
    {
        NewGame();
        GameSession.Current.Load();
    }
}
