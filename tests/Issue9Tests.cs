/*
 * Each test starts through Play, which boots a save, clears every tutorial flag and opens a game.
 * It then plays audiences with Answer and Next and reads the state type through Screen. Answer
 * sets all reputations back to the starting value after each No, so a test sets a faction's
 * reputation or disorder right before Next, and the following report or turn shows the effect.
 * Some tests call the game's methods directly (UpdateDisorders, CheckRandomEvents, the Help
 * dialogs, a scenario), and Resume checks that pausing and booting the same save restores each
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alpha;
using com.uxlib.gamecenter.googleplay;
using com.uxlib.social;
using UnityEngine;
using Xunit;

// Disorders, events and endings, played through the host; the state a long game would reach is set through the
// game's own objects (a faction's reputation, an event's safe zone) before a turn.
public class Issue9Tests
{
    static string NewSave()
    {
        // A temp folder named by a fresh GUID for each call, so saves never mix.
        return Path.Combine(Path.GetTempPath(), "Issue9Tests", Guid.NewGuid().ToString("N"));
    }

    // a player past the tutorials starts a new game from the main menu
    static void Play(string save = null)
    {
        Player.RealPlayer = new Player();
        Program.Boot(save ?? NewSave());
        // Reflection clears every bool property of Player whose name ends in Tutorial, so no
        // tutorial interrupts play, and a new flag of that kind is covered too.
        foreach (var flag in typeof(Player).GetProperties().Where(p => p.Name.EndsWith("Tutorial") && p.PropertyType == typeof(bool)))
            flag.SetValue(Player.RealPlayer, false);
        // tap Buttons opens a new game from the main menu.
        Do("tap Buttons", "wait 2");
    }

    static void Do(params string[] lines)
    {
        foreach (var line in lines)
            Assert.Equal("", Program.Command(line));
    }

    // an audience answered No, up to the end of its report; the random question leaves every faction content, so
    // that only the disorders a test sets up come
    static void Answer(string faction)
    {
        Do("tap " + faction, "wait 8", "tap NoButton", "wait 6");
        // Tests set a reputation after Answer and before Next, so their value is the one the next
        // turn sees.
        foreach (var f in Factions.Instance.All)
            f.Reputation = GameConst.STARTING_REPUTATION;
    }

    static void Next(int seconds = 5)
    {
        // Continue leaves the report; seconds is how long the host runs afterwards, longer where
        // an event or disorder plays out.
        Do("tap ContinueButton", "wait " + seconds);
    }

    static GameState.State Screen
    {
        get { return GameSession.Current.State.Type; }
    }

    // the reason the "why?" list marks
    static string MarkedReason()
    {
        Do("tap WhyButton", "wait 2");
        // Exactly one item may be marked yellow; Single throws on none or on several.
        var marked = UnityEngine.Object.FindObjectsOfType<KSlicedSprite>().Single(i => i.name == "Item" && i.Color == Palette.SecurityYellow);
        return marked.GetComponentInChildren<KText>().Text;
    }

    [Fact]
    public void PlotComesDueAndYesJailsItsLeaders()
    {
        Play();
        var people = Factions.Instance.People;
        Answer("Police");
        // Reputation 1 with no disorder yet starts a plot on the next turn, due in one turn.
        people.Reputation = 1;
        Next();
        Assert.Equal(Disorder.Types.Plot, people.ActiveDisorder.Type);
        Assert.Equal(1, people.ActiveDisorder.TurnsLeft);

        Answer("Army");
        people.Reputation = 1;
        // When the plot comes due, the next audience asks a question of type 1, and the money hint
        // still opens over it.
        Next(10);
        Assert.Equal(GameState.State.Question, Screen);
        int asked = (int)GameSession.Current.State.Values["Question"].Value;
        Assert.Equal(1, DataBase.Instance.Questions.Single(q => q.Id == asked).Type);
        Do("tap MoneyIcon", "wait 1");
        Assert.Contains(LangLibrary.GetText("Game.MoneyHint"), Program.Show());
        Do("tap Cloud");

        // Yes on the plot question ends the plot, jails the faction for JAIL_TURNS and counts one
        // jailing.
        Do("tap YesButton", "wait 6");
        Assert.Null(people.ActiveDisorder);
        Assert.Equal(GameConst.JAIL_TURNS, people.Jailed);
        Assert.Equal(1, Player.RealPlayer.TotalJails);

        // every plot question can be drawn, the last one too (an emptied list loads them all again)
        var police = Factions.Instance.Police;
        int plots = police.PlotQuestions.Count;
        var drawn = new HashSet<int>();
        for (int i = 0; i < 50; i++)
        {
            // Clearing the list after each draw forces a reload, so each of the 50 draws picks
            // from the full set; the test expects them to reach every plot question.
            drawn.Add(QuestionControl.GetFractionPlotQuestion(police).Id);
            police.PlotQuestions.Clear();
        }
        Assert.Equal(plots, drawn.Count);
    }

    [Fact]
    public void BribedPlotInTheRedBreaksIntoRevolution()
    {
        Play();
        var people = Factions.Instance.People;
        Answer("Police");
        people.Reputation = 1;
        // The plot is set directly, so the next audience already asks about it.
        people.ActiveDisorder = new Disorder(Disorder.Types.Plot);
        Next(10);
        Assert.Equal(GameState.State.Question, Screen);
        int asked = (int)GameSession.Current.State.Values["Question"].Value;
        int bribe = DataBase.Instance.Questions.Single(q => q.Id == asked).Negative.Cost;
        int money = GameSession.Current.Money;

        // No pays the bribe, which is that answer's cost, plus the fee, and counts one bribe.
        Do("tap NoButton", "wait 6");
        Assert.True(bribe >= 300000);
        Assert.Equal(money - bribe - Player.RealPlayer.Fee, GameSession.Current.Money);
        Assert.Equal(1, Player.RealPlayer.TotalBribes);

        // Still at 1 after the bribe, the faction's disorder becomes a revolution on the next
        // turn.
        people.Reputation = 1;
        Next();
        Assert.Equal(Disorder.Types.Revolution, people.ActiveDisorder.Type);
        // With one turn left and the faction still at 1, the revolution breaks out after the next
        // report, and the why list marks the red zone reason.
        people.ActiveDisorder.TurnsLeft = 1;
        Answer("Army");
        people.Reputation = 1;
        Next(1);
        Assert.Equal("A faction in the red zone rose against you", MarkedReason());
    }

    [Fact]
    public void SecurityBoughtBreaksOnTheAttempt()
    {
        Play();
        var people = Factions.Instance.People;
        Answer("Police");
        // Two past jailings with reputation 5 start an assassination attempt.
        people.JailedCounter = 2;
        people.Reputation = 5;
        Next();
        Assert.Equal(Disorder.Types.Attempt, people.ActiveDisorder.Type);
        int money = GameSession.Current.Money;

        // Security costs 500 000 and puts a Security object in the scene.
        Do("tap BuySecurity", "wait 2", "tap YesButton", "wait 3");
        Assert.True(GameSession.Current.SecurityBought);
        Assert.Equal(money - 500000, GameSession.Current.Money);
        Assert.NotNull(GameObject.Find("Security"));

        Answer("Army");
        // At reputation 2 the attempt comes: the bought security dies stopping it, the attempt
        // counts as avoided and play goes on to the next audience.
        people.Reputation = 2;
        Next(8);
        Assert.False(GameSession.Current.SecurityBought);
        Assert.Null(GameObject.Find("Security"));
        Assert.Equal(1, Player.RealPlayer.SecurityKilled);
        Assert.Equal(1, Player.RealPlayer.AttempAvoided);
        Assert.Equal(GameState.State.Audience, Screen);
    }

    [Fact]
    public void PopularPassionHonouredLiftsEveryFactionAndTurnsUp()
    {
        Play();
        Answer("Police");
        // A passion of 9 on Riches brings the passion screen on the next turn.
        Factions.Instance.Riches.PopularPassion = 9;
        var before = Factions.Instance.All.Select(f => f.Reputation).ToArray();
        int turns = GameSession.Current.Turns;
        Next(3);
        Assert.Equal(GameState.State.Passion, Screen);
        Assert.Contains(LangLibrary.GetText("Passion.Title"), Program.Show());

        // Honouring it adds one to every faction and ends the turn with a Passion report.
        Do("tap YesButton", "wait 6");
        Assert.Equal(before.Select(r => r + 1), Factions.Instance.All.Select(f => f.Reputation));
        Assert.Equal(turns + 1, GameSession.Current.Turns);
        Assert.Equal((byte)ReportControl.Type.Passion, GameSession.Current.State.Values["Type"].Value);
    }

    [Fact]
    public void WarReportsTheArmyAndVictoryEndsIt()
    {
        Play();
        Answer("Police");
        // Turn 12 with a negative safe zone lets the war come on the next turn.
        GameSession.Current.Turns = 12;
        GlobalEvents.Instance.War.SafeZone = -100;
        Factions.Instance.Military.Jailed = 1; // out of jail as the war comes
        Next(3);
        Assert.Equal(GameState.State.War, Screen);

        // Accepting starts the war with the military at 5.
        Do("tap YesButton", "wait 6");
        Assert.True(GlobalEvents.Instance.War.IsActive);
        Assert.Equal(5, Factions.Instance.Military.Reputation);
        Assert.NotNull(GameObject.Find("WarMilitary"));

        // The military at 10 through the war's turns ends it in victory; afterwards every faction
        // but the second in All has gained one.
        Factions.Instance.Military.Reputation = 10;
        var before = Factions.Instance.All.Select(f => f.Reputation).ToArray();
        Next(16);
        Assert.False(GlobalEvents.Instance.War.IsActive);
        Assert.Equal(1, Player.RealPlayer.WarsVictored);
        Assert.Equal(GameState.State.Report, Screen);
        Assert.Equal(new[] { 1, 0, 1, 1, 1, 1 }, Factions.Instance.All.Select((f, i) => f.Reputation - before[i]));
    }

    [Fact]
    public void LostWarIsARevolution()
    {
        Play();
        Answer("Police");
        // An active war with the military at 0 is lost on the next turn.
        GlobalEvents.Instance.War.IsActive = true;
        Factions.Instance.Military.Reputation = 0;
        Next(3);
        Assert.Contains(LangLibrary.GetText("War.DefeatTitle"), Program.Show());
        Assert.Equal(1, Player.RealPlayer.WarsDefeated);

        // After 11 seconds the revolution's why list marks the lost war.
        Do("wait 11");
        Assert.Equal("You lost the war", MarkedReason());
    }

    [Fact]
    public void CataclysmDestroysTheDerricksAndPassesAfterItsTurns()
    {
        Play();
        Answer("Police");
        // Turn 8 and a negative safe zone bring the cataclysm, with a derrick at build progress 2
        // for it to destroy.
        GameSession.Current.Turns = 8;
        GlobalEvents.Instance.Cataclysm.SafeZone = -100;
        GameSession.Current.OilBuildProgress = 2;
        GameSession.Current.OilLastPayment = 7;
        var before = Factions.Instance.All.Select(f => f.Reputation).ToArray();
        Next(3);
        Assert.Equal(GameState.State.Cataclysm, Screen);

        Do("wait 15");
        Assert.Equal((byte)ReportControl.Type.Cataclysm, GameSession.Current.State.Values["Type"].Value);
        // Each reputation is capped at 10 and then loses one: 12 becomes 9, and 4 becomes 3.
        Assert.Equal(before.Select(r => Math.Min(r, 10) - 1), Factions.Instance.All.Select(f => f.Reputation));
        Assert.Equal(0, GameSession.Current.OilBuildProgress);
        // The derrick progress sprites sit back at 3 on x, on either side, within two decimal
        // places, and rain is falling.
        Assert.All(UnityEngine.Object.FindObjectsOfType<KSprite>().Where(s => s.SpritePath == "OilDerrickProgress"),
            s => Assert.Equal(3f, Math.Abs(s.transform.localPosition.x), 2));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Rain>());

        // Three more turns and the cataclysm is over, with the rain gone.
        foreach (var faction in new[] { "Army", "People", "Family" })
        {
            Next();
            Answer(faction);
        }
        Next();
        Assert.False(GlobalEvents.Instance.Cataclysm.IsActive);
        Assert.Null(UnityEngine.Object.FindObjectOfType<Rain>());
    }

    [Fact]
    public void DerrickBuildsInFourTurnsThenPays()
    {
        Play();
        // Building a derrick starts it at progress 1 and leaves 1 200 000 in the treasury.
        Do("tap OilDerrick", "wait 2", "tap YesButton", "wait 3");
        Assert.Equal(1200000, GameSession.Current.Money);
        Assert.Equal(1, GameSession.Current.OilBuildProgress);

        foreach (var faction in new[] { "Police", "Army", "People", "Family" })
        {
            Answer(faction);
            Next();
        }
        // Four turns later the derrick is finished and counted but has not paid yet.
        Assert.Equal(4, GameSession.Current.OilBuildProgress);
        Assert.Equal(1, Player.RealPlayer.OilDerricks);
        Assert.Equal(0, Player.RealPlayer.MoneyFromOil);

        // The next audience pays DERRICKS_BONUS into MoneyFromOil.
        Do("tap Police", "wait 3");
        Assert.Equal(GameConst.DERRICKS_BONUS, Player.RealPlayer.MoneyFromOil);
    }

    [Fact]
    public void RevolutionShowsItsReasonThenTheResult()
    {
        // Leaderboard scores are cleared, so the turns checked below come from this game.
        GameCenterHelper.Scores.Clear();
        Play();
        var people = Factions.Instance.People;
        Answer("Police");
        // The attempt is set up as in SecurityBoughtBreaksOnTheAttempt, but with no security it
        // reaches the ruler.
        people.JailedCounter = 2;
        people.Reputation = 5;
        Next();
        Answer("Army");
        people.Reputation = 2;
        Next(1);
        Assert.Equal("An assassin got to you", MarkedReason());

        Do("tap OkButton", "wait 6");
        Assert.Equal(GameState.State.Result, Screen);
        int turns = GameSession.Current.Turns;
        var shown = Program.Show();
        Assert.Contains("You are overthrown", shown);
        // The result shows the money spent, formatted by Help.FormatMoney, and posts the turns to
        // the turns leaderboard.
        Assert.Contains("\"" + Help.FormatMoney(Player.RealPlayer.MoneySpend) + "\"", shown);
        Assert.Equal(turns, GameCenterHelper.Scores["LEADERBOARD_ID_TURNS"]);

        Do("tap Facebook");
        // Sharing on Facebook posts text that opens with the turn count.
        Assert.StartsWith("I ruled for " + turns + " turns", ShareHelper.Shared.Last());

        // AgainButton starts a new game at turn 1; RateButton opens the store page and marks the
        // app rated.
        Do("tap AgainButton", "wait 3", "tap RateButton", "wait 4");
        Assert.Equal("market://details?id=com.gamestudio.dictator", Application.OpenedUrls.Last());
        Assert.True(Player.RealPlayer.IsApplicationRated);
        Assert.Equal(GameState.State.Audience, Screen);
        Assert.Equal(1, GameSession.Current.Turns);
    }

    // a game, then the player logs in on the main menu, a friend has 42 turns: the next result crowns the friend
    [Fact]
    public void ResultCrownsTheFacebookFriendsLeader()
    {
        Play();
        // A game is ended through the menu and the result is left for the main menu, where the
        // login happens.
        Do("tap MenuButton", "wait 2", "tap Button", "wait 6", "tap MenuButton", "wait 3", "tap CloseButton", "wait 4");
        Do("tap Facebook", "wait 2");
        var store = Path.Combine(Application.persistentDataPath, "Facebook.json");
        var json = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(store));
        // The stored Facebook data gets a user with id 1, named Friend, with a score of 42, before
        // the next game.
        json["users"]["1"] = new System.Text.Json.Nodes.JsonObject { ["name"] = "Friend", ["score"] = 42 };
        File.WriteAllText(store, json.ToJsonString());
        try
        {
            Do("tap Buttons", "wait 2", "tap MenuButton", "wait 2", "tap Button", "wait 6");
            Assert.Equal(GameState.State.Result, Screen);
            Assert.Equal("42", GameObject.Find("Friend").GetComponentInChildren<KText>().Text);
        }
        finally
        {
            // Logging out in finally keeps the login from reaching later tests, which share the
            // same static state.
            FacebookHelper.Logout();
        }
    }

    [Fact]
    public void FreeFlavourOffersTheFullVersionOnTheWayOut()
    {
        // The flag is global, so finally sets it back even when an assertion fails.
        uxAssembly.Instance.IsFree = true;
        try
        {
            Play();
            // In the free flavour, leaving the result offers the full version; GetFullButton opens
            // the paid app's page and returns to the main menu.
            Do("tap MenuButton", "wait 2", "tap Button", "wait 6", "tap MenuButton", "wait 3", "tap CloseButton", "wait 3");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<FullVersionDialog>());

            Do("tap GetFullButton", "wait 4");
            Assert.Equal(uxAssembly.Instance.GetApplicationHttpUrl(uxAssembly.Instance.PaidAppID), Application.OpenedUrls.Last());
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<MainMenu>());
        }
        finally
        {
            uxAssembly.Instance.IsFree = false;
        }
    }

    [Fact]
    public void StartWithWarScenarioSetsTheStageAndStartsTheWar()
    {
        Play();
        // The scenario runs over a started game and lands on a War report with its own money and
        // reputations.
        ScenarioManager.StartScenario(Scenarios.StartWithWar);
        Do("wait 6");
        Assert.Equal(3000000, GameSession.Current.Money);
        Assert.Equal(new[] { 10, 5, 15, 10, 10, 10 }, Factions.Instance.All.Select(f => f.Reputation));
        Assert.True(GlobalEvents.Instance.War.IsActive);
        Assert.Equal((byte)ReportControl.Type.War, GameSession.Current.State.Values["Type"].Value);
    }

    // the app paused in a state and started again: the game comes back in it
    static void Resume(string save, GameState.State state)
    {
        Assert.Equal(state, Screen);
        Do("pause");
        // Booting the same save into a new player is what a restart does.
        Player.RealPlayer = new Player();
        Program.Boot(save);
        Do("wait 2");
        Assert.Equal(state, Screen);
    }

    [Fact]
    public void ResumesEventsTheirReportsAndTheResult()
    {
        var save = NewSave();
        Play(save);
        // Help opens each dialog directly, so each state comes without playing up to it.
        Help.ShowPassionDialog(Factions.Instance.Riches, 2);
        Resume(save, GameState.State.Passion);
        // The restored passion screen shows the text for Riches with the value 2.
        Assert.Contains(LangLibrary.GetPassionText(Factions.Instance.Riches, 2), Program.Show());

        Do("tap NoButton", "wait 2");
        int turns = GameSession.Current.Turns;
        Resume(save, GameState.State.Report);
        // A restored No report keeps the turn count and its IsPositive flag false.
        Assert.Equal(turns, GameSession.Current.Turns);
        Assert.False((bool)GameSession.Current.State.Values["IsPositive"].Value);

        Do("wait 4");
        Next(3);
        Help.ShowWarDialog();
        Resume(save, GameState.State.War);
        Do("tap YesButton", "wait 2");
        Resume(save, GameState.State.Report);
        Do("wait 4");
        // After the war's report is resumed, the war is still on and WarMilitary is back.
        Assert.True(GlobalEvents.Instance.War.IsActive);
        Assert.NotNull(GameObject.Find("WarMilitary"));

        Next(3);
        Help.ShowCataclysmDialog(true);
        Resume(save, GameState.State.Cataclysm);
        // The cataclysm opened here carries the plague title, and its report brings the rain back
        // after a restart.
        Assert.Contains(LangLibrary.GetText("Plague.Title"), Program.Show());
        Do("wait 16");
        Resume(save, GameState.State.Report);
        Assert.Equal((byte)ReportControl.Type.Cataclysm, GameSession.Current.State.Values["Type"].Value);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<Rain>());

        Do("wait 4");
        Help.EndGame();
        Do("wait 6");
        // The icon chosen for the result must be the same after the restart.
        int icon = (int)GameSession.Current.State.Values["Icon"].Value;
        Resume(save, GameState.State.Result);
        Assert.Equal(icon, (int)GameSession.Current.State.Values["Icon"].Value);
        Assert.Contains("You are overthrown", Program.Show());
    }

    // the rules under the disorders: a plot ends out of the red, an attempt ends after its turns, the army's
    // disorders wait while there is a war
    [Fact]
    public void DisordersRunOutAsGameplayCountsThem()
    {
        Play();
        var f = Factions.Instance;
        // Police at 4 is out of the red, so its plot ends even with two turns left, and one plot
        // counts as removed.
        f.Police.Reputation = 4;
        f.Police.ActiveDisorder = new Disorder(Disorder.Types.Plot) { TurnsLeft = 2 };
        // An attempt with no turns left ends and counts as avoided.
        f.People.ActiveDisorder = new Disorder(Disorder.Types.Attempt) { TurnsLeft = 0 };
        f.Military.Reputation = 2;
        f.Military.ActiveDisorder = new Disorder(Disorder.Types.Plot) { TurnsLeft = 1 };
        // While a war is on, the army's plot keeps its turn count and no disorder is due.
        GlobalEvents.Instance.War.IsActive = true;

        Gameplay.Instance.UpdateDisorders();

        Assert.Null(f.Police.ActiveDisorder);
        Assert.Equal(1, Player.RealPlayer.PlotsRemoved);
        Assert.Null(f.People.ActiveDisorder);
        Assert.Equal(1, Player.RealPlayer.AttempAvoided);
        Assert.Equal(1, f.Military.ActiveDisorder.TurnsLeft);
        Assert.False(Gameplay.Instance.CheckDisorders());
    }

    // a world event never comes before its turn, nor while its safe zone lasts
    [Fact]
    public void EventsWaitForTheirTurnAndSafeZone()
    {
        Play();
        // At turn 7, five checks bring no event and both safe zones stay at 3.
        GameSession.Current.Turns = 7;
        for (int i = 0; i < 5; i++)
            Assert.False(Gameplay.Instance.CheckRandomEvents());
        Assert.Equal(3, GlobalEvents.Instance.War.SafeZone);
        Assert.Equal(3, GlobalEvents.Instance.Cataclysm.SafeZone);

        // At turn 12, three checks bring the war's safe zone from 3 to 0, still without an event.
        GameSession.Current.Turns = 12;
        for (int i = 0; i < 3; i++)
            Assert.False(Gameplay.Instance.CheckRandomEvents());
        Assert.Equal(0, GlobalEvents.Instance.War.SafeZone);
    }
}
