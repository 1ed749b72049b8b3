/*
 * Plays turns of the game itself through the Program host: answering audience questions, the
 * advisor, the money and turn counters, the menu exit, pausing and resuming, and jailed factions.
 * StartPastTutorials builds one save by playing the first two turns, then gives each test a copy
 * of its files, so every test begins at the audience of turn 3 with the tutorials done. Receive
 * picks a faction and returns the question it asks. The tests then compare money, reputations and
 * player counters with sums built from that question's costs and reputation changes, including
 * what Salaries computes.
 */
using System;
using System.IO;
using System.Linq;
using Alpha;
using UnityEngine;
using Xunit;

public class Issue8Tests
{
    /// <summary>
    /// Folder of the shared save, made on first use; because it is static it is kept for every
    /// later test in the same run.
    /// </summary>
    static string _pastTutorials;

    static string NewSave()
    {
        return Path.Combine(Path.GetTempPath(), "Issue8Tests", Guid.NewGuid().ToString("N"));
    }

    // the app starts (again) on a save folder: the player and the session come from its files
    static void Start(string save)
    {
        Player.RealPlayer = new Player();
        Program.Boot(save);
        // wait 3 lets the loaded session settle before a test acts.
        Program.Command("wait 3");
    }

    /// <summary>
    /// Unlike Do in the other test classes, Play ignores what each command prints.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Program.Command(command);
    }

    // A save played once by a new player through the first two turns and their tutorials (the advisor's on the
    // second question), left at the audience of turn 3; every test starts on a copy of it.
    static string StartPastTutorials()
    {
        if (_pastTutorials == null)
        {
            _pastTutorials = NewSave();
            Start(_pastTutorials);
            // Turn 1 goes to the police and turn 2 to the army, where the advisor's hint is taken
            // before answering Yes; pause then writes the save.
            Play("tap Buttons", "wait 60", "tap Police", "wait 10", "tap YesButton", "wait 10", "tap ContinueButton", "wait 3",
                "tap Army", "wait 8", "tap Consul", "wait 2", "tap YesButton", "wait 12", "tap YesButton", "wait 10",
                "tap ContinueButton", "wait 3", "pause");
            // The advisor tutorial must be over once that play is done.
            Assert.False(Player.RealPlayer.IsConsulTutorial);
        }
        var save = NewSave();
        Directory.CreateDirectory(save);
        // Copying the top-level files gives each test its own save and leaves the shared one
        // untouched.
        foreach (var file in Directory.GetFiles(_pastTutorials))
            File.Copy(file, Path.Combine(save, Path.GetFileName(file)));
        Start(save);
        Assert.Equal(GameState.State.Audience, GameSession.Current.State.Type);
        return save;
    }

    // taps a faction that can be received now and waits for its question
    static Question Receive()
    {
        // The first faction in All that was not the last one received and is not jailed; Jailed at
        // 0 or below counts as free.
        var faction = Factions.Instance.All.First(f => f != GameSession.Current.LastAudienceFaction && f.Jailed <= 0);
        Play("tap " + faction.Name, "wait 8");
        Assert.Equal(GameState.State.Question, GameSession.Current.State.Type);
        // The question id is the Question value stored in the session state, looked up in the
        // database.
        int id = (int)GameSession.Current.State.Values["Question"].Value;
        return DataBase.Instance.Questions.First(q => q.Id == id);
    }

    static int[] Reputations()
    {
        return Factions.Instance.All.Select(f => f.Reputation).ToArray();
    }

    // what the report pays the factions loved above 10 crosses: 20 000 a cross over
    static int Salaries()
    {
        // Only free factions above 10 are paid. For example, reputations 13, 10 and 11 give 3 × 20
        // 000 + 0 + 20 000 = 80 000, and a jailed faction adds nothing.
        return Factions.Instance.All.Where(f => f.Jailed <= 0).Sum(f => Math.Max(0, f.Reputation - 10) * 20000);
    }

    [Fact]
    public void AnAnswerPaysCostAndFeeMovesTheFactionsAndTheReportLeadsToTheNextTurn()
    {
        StartPastTutorials();
        // Values taken before the question, so the changes after answering can be checked.
        int money = GameSession.Current.Money, yes = Player.RealPlayer.YesAnswers, fee = Player.RealPlayer.Fee;
        int income = Player.RealPlayer.TotalMoneyIncome;
        var reputations = Reputations();
        // the faction asks one of its questions whose Yes brings a profit
        Factions.Instance.All.First(f => f != GameSession.Current.LastAudienceFaction && f.Jailed <= 0).Questions.RemoveAll(q => q.Positive.Cost >= 0);

        var question = Receive();
        int turns = GameSession.Current.Turns;
        Assert.Contains(LangLibrary.GetText(question.Text), Program.Show());
        Assert.Contains(LangLibrary.GetText(question.Positive.Text), Program.Show());
        Play("tap YesButton", "wait 10");

        Assert.Equal(GameState.State.Report, GameSession.Current.State.Type);
        // Money falls by the Yes cost and the fee and rises by the salaries, which Salaries
        // computes now, from the reputations after the answer; a negative cost adds money.
        Assert.Equal(money - question.Positive.Cost - fee + Salaries(), GameSession.Current.Money);
        // Each faction's reputation moves by the matching entry of the Yes answer's reputation
        // changes.
        Assert.Equal(reputations.Select((r, i) => r + question.Positive.Reputation[i]), Reputations());
        Assert.Equal(yes + 1, Player.RealPlayer.YesAnswers);
        // Total income takes in the cost and the salaries but not the fee.
        Assert.Equal(income - question.Positive.Cost + Salaries(), Player.RealPlayer.TotalMoneyIncome);
        var report = Program.Show();
        Assert.Contains(LangLibrary.GetText("Report.Title"), report);
        Assert.Contains(Help.FormatMoney(GameSession.Current.Money), report);
        Assert.Contains(Help.FormatMoney(fee), report);

        // Continue leads to the next audience; the turn count is up by one once its question is
        // received.
        Play("tap ContinueButton", "wait 3");
        Assert.Equal(GameState.State.Audience, GameSession.Current.State.Type);
        Receive();
        Assert.Equal(turns + 1, GameSession.Current.Turns);
    }

    [Fact]
    public void AnAdviceShowsTheGainsAndSparesTheLossesThenBuyingMoreGoesUnpaid()
    {
        StartPastTutorials();
        // One advice is in stock, so the advisor can be used once and leaves zero.
        Player.RealPlayer.Consul = 1;
        var reputations = Reputations();
        int no = Player.RealPlayer.NoAnswers;

        var question = Receive();
        Play("tap Consul", "wait 2", "tap YesButton", "wait 3");
        Assert.Equal(0, Player.RealPlayer.Consul);
        // The hints are labels reading a plus sign followed only by digits, so losses show no
        // hint.
        var hints = UnityEngine.Object.FindObjectsOfType<uxLib.TextLabel>().Select(l => l.Text)
            .Where(t => t != null && System.Text.RegularExpressions.Regex.IsMatch(t, "^\\+\\d+$"));
        var gains = question.Positive.Reputation.Concat(question.Negative.Reputation).Where(d => d > 0);
        // For example, Yes changes (2, -1) and No changes (0, 3) give the hints +2 and +3; both
        // lists are compared sorted.
        Assert.Equal(gains.Select(d => "+" + d).OrderBy(s => s), hints.OrderBy(s => s));

        Play("tap NoButton", "wait 10");
        Assert.Equal(no + 1, Player.RealPlayer.NoAnswers);
        // With the advice taken, No applies only its gains: a faction with change -2 keeps its
        // reputation, and one with +3 gains 3.
        Assert.Equal(reputations.Select((r, i) => r + Math.Max(0, question.Negative.Reputation[i])), Reputations());

        Play("tap ContinueButton", "wait 3");
        Receive();
        // With no advice left, the advisor offers to buy more.
        Play("tap Consul", "wait 2");
        Assert.Contains(LangLibrary.GetText("Consul.Buy"), Program.Show());
        Play("tap YesButton", "wait 2");
        // In this host the purchase ends as canceled.
        Assert.Contains(LangLibrary.GetText("IAP.TransactionCanceled"), Program.Show());
        // the alert closed by OK or by the back key hands the result on to the buyer
        Func<int> ended = () => com.uxlib.flurry.FlurryHelper.Events.Count(e => e == "end IAP_BuyAdvisor {Result=Cancelled}");
        // Button closes the canceled alert.
        Play("tap Button", "wait 2");
        int ends = ended();
        // Buying again and closing the alert with back must record one more canceled purchase
        // event, the same as OK does.
        Play("tap YesButton", "wait 2", "back", "wait 2");
        Assert.Equal(ends + 1, ended());
        // Declining the offer closes it and leaves the advice at zero.
        Play("tap NoButton", "wait 2");
        Assert.Equal(0, Player.RealPlayer.Consul);
        Assert.DoesNotContain(LangLibrary.GetText("Consul.Buy"), Program.Show());
    }

    [Fact]
    public void TheCountersHintAndAnEmptyTreasuryEndsInRevolutionWhenMoneyIsNotBought()
    {
        StartPastTutorials();
        int money = GameSession.Current.Money;
        // The Vungle tap adds 50 000 to the treasury.
        Play("tap Vungle", "wait 3");
        Assert.Equal(money + 50000, GameSession.Current.Money);
        Play("tap MoneyIcon", "wait 1");
        Assert.Contains(LangLibrary.GetText("Game.MoneyHint"), Program.Show());
        // Tapping Cloud closes the open hint.
        Play("tap Cloud", "tap TurnsIcon", "wait 1");
        Assert.Contains(LangLibrary.GetText("Game.TurnsHint"), Program.Show());
        Play("tap Cloud");

        // With the treasury at 0, picking the answer with the higher cost (Yes on a tie) makes the
        // money offer appear.
        GameSession.Current.Money = 0;
        var question = Receive();
        Play(question.Positive.Cost >= question.Negative.Cost ? "tap YesButton" : "tap NoButton", "wait 2");
        Assert.Contains(LangLibrary.GetText("IapMoney.Text"), Program.Show());
        // Accepting the money offer ends canceled here, so after the alert is closed the treasury
        // is still 0.
        Play("tap YesButton", "wait 2", "tap Button", "wait 2");
        Assert.Equal(0, GameSession.Current.Money);
        // Declining the offer leads to a revolution and, 10 seconds on, to the result screen.
        Play("tap NoButton", "wait 4");
        Assert.Contains(LangLibrary.GetText("Action.Revolution"), Program.Show());
        Play("wait 10");
        Assert.Equal(GameState.State.Result, GameSession.Current.State.Type);
    }

    [Fact]
    public void TheMenuButtonEndsTheGameOnlyWhenConfirmed()
    {
        StartPastTutorials();
        Receive();
        // MenuButton asks to leave the game; DisButton dismisses the question and the audience
        // question stays.
        Play("tap MenuButton", "wait 2");
        Assert.Contains(LangLibrary.GetText("Game.Exit"), Program.Show());
        Play("tap DisButton", "wait 2");
        Assert.DoesNotContain(LangLibrary.GetText("Game.Exit"), Program.Show());
        Assert.Equal(GameState.State.Question, GameSession.Current.State.Type);

        // Confirming with Button ends the game on the result screen.
        Play("tap MenuButton", "wait 2", "tap Button", "wait 5");
        Assert.Equal(GameState.State.Result, GameSession.Current.State.Type);
        Assert.NotNull(GameObject.Find("ResultControl"));
    }

    [Fact]
    public void AQuestionAndAReportPausedResumeAsTheyWere()
    {
        var save = StartPastTutorials();
        var question = Receive();
        int money = GameSession.Current.Money, turns = GameSession.Current.Turns;
        var reputations = Reputations();
        // pause writes the session; Start reloads it from the save folder into a new player.
        Play("pause");
        Start(save);
        Assert.Equal(GameState.State.Question, GameSession.Current.State.Type);
        Assert.Contains(LangLibrary.GetText(question.Text), Program.Show());
        Assert.Equal(new[] { money, turns }, new[] { GameSession.Current.Money, GameSession.Current.Turns });
        Assert.Equal(reputations, Reputations());

        Play("tap YesButton", "wait 10");
        money = GameSession.Current.Money;
        reputations = Reputations();
        Play("pause");
        Start(save);
        // The report comes back with money, turns and reputations as they were after the answer;
        // the turn has not advanced yet.
        Play("wait 10");
        Assert.Equal(GameState.State.Report, GameSession.Current.State.Type);
        Assert.Equal(new[] { money, turns }, new[] { GameSession.Current.Money, GameSession.Current.Turns });
        Assert.Equal(reputations, Reputations());
        Assert.Contains("ContinueButton", Program.Show());
    }

    [Fact]
    public void AJailedFactionKeepsItsReputationThroughAnAnswerAndCostsItsUpkeep()
    {
        StartPastTutorials();
        var jailed = Factions.Instance.Family;
        // Family is jailed before the audience, so Receive passes it over, and the answer must
        // leave Family's reputation alone.
        jailed.SetJailed();
        int money = GameSession.Current.Money, fee = Player.RealPlayer.Fee, reputation = jailed.Reputation;

        var question = Receive();
        Play("tap YesButton", "wait 12");

        Assert.Equal(reputation, jailed.Reputation);
        // The jailed faction costs 30 000 of upkeep that turn on top of the cost and the fee, and
        // Salaries leaves it out.
        Assert.Equal(money - question.Positive.Cost - fee - 30000 + Salaries(), GameSession.Current.Money);
    }
}
