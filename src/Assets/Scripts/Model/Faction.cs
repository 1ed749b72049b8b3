using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// One of the six factions the dictator has to keep loyal.
/// </summary>
public class Faction : Target
{
    private const int QUESTION = 0;
    private const int PLOT_QUESTION = 1;

    private List<Question> _questions;
    private List<Question> _plotQuestions;

    public int Reputation = GameConst.STARTING_REPUTATION;

    /// <summary>
    /// Turns left in jail; counts down every turn, below zero when free
    /// </summary>
    public int Jailed = -1;

    /// <summary>
    /// Times jailed since the last assassination attempt
    /// </summary>
    public int JailedCounter;

    /// <summary>
    /// Quiet turns; a popular passion breaks out when it gets high
    /// </summary>
    public int PopularPassion;

    public Disorder ActiveDisorder;

    public Faction(int id, string keyName)
        : base(id, keyName, "Faction." + keyName, null)
    {
    }

    /// <summary>
    /// Questions not asked yet in this game; all of them again once every one was asked
    /// </summary>
    public List<Question> Questions
    {
        get
        {
            if (_questions == null || _questions.Count == 0)
            {
                var removed = GameSession.Current.RemovedQuestions;
                _questions = LoadQuestions(QUESTION).Where(q => !removed.Contains(q.Id)).ToList();
                if (_questions.Count == 0)
                {
                    _questions = LoadQuestions(QUESTION);
                    removed.RemoveAll(id => _questions.Exists(q => q.Id == id));
                }
            }
            return _questions;
        }
    }

    public List<Question> PlotQuestions
    {
        get
        {
            if (_plotQuestions == null || _plotQuestions.Count == 0)
                _plotQuestions = LoadQuestions(PLOT_QUESTION);
            return _plotQuestions;
        }
    }

    /// <summary>
    /// Puts the plotters in jail: the plot is over, the faction is frozen for a few turns
    /// </summary>
    public void SetJailed()
    {
        Jailed = GameConst.JAIL_TURNS;
        JailedCounter++;
        ActiveDisorder = null;

        Alpha.Player.RealPlayer.TotalJails++;
        AchievementProgress.IncreaseBy("Punisher", 1);
    }

    public void Serialize(BinaryWriter writer)
    {
        writer.Write(Reputation);
        writer.Write(Jailed);
        writer.Write(JailedCounter);
        writer.Write(PopularPassion);
        writer.Write(ActiveDisorder != null);
        if (ActiveDisorder != null)
            ActiveDisorder.Serialize(writer);
    }

    public void Deserialize(BinaryReader reader)
    {
        Reputation = reader.ReadInt32();
        Jailed = reader.ReadInt32();
        JailedCounter = reader.ReadInt32();
        PopularPassion = reader.ReadInt32();
        ActiveDisorder = reader.ReadBoolean() ? new Disorder(reader) : null;
    }

    private List<Question> LoadQuestions(int type)
    {
        return DataBase.Instance.Questions.Where(q => q.FactionId == Id && q.Type == type).ToList();
    }
}
