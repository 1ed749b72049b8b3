/*
 * Tracks one achievement's counter in the real player's saved data, under the key "Achievement."
 * plus its name, and reports completion as that counter divided by a target count. The constructor
 * looks up the platform id for the name, builds localization keys for the title and description,
 * and seeds progress from the saved counter. Writing Value saves the counter and refreshes
 * Progress together.
 */
namespace Alpha
{
  using uxLib.GameCenter;

  public class Achievement : uxAchievement
  {
    public Achievement(string name, int count, bool oneSession = false, params int[] answers)
      : base(uxAssembly.Instance.GetAchievementId(name))
    {
      _caption    = string.Format("Ach.{0}.Title",       name);
      _description = string.Format("Ach.{0}.Description", name);
      _count      = count;
      _name       = name;
      _oneSession = oneSession;
      _answerIds  = answers;
      // This runs after _name and _count are set because Value reads _name; a saved 3 against a
      // count of 10 starts progress at 0.3.
      Initialize((float)Value / _count);
    }

    #region FIELDS
    string _caption;
    public string Caption
    {
      get
      {
        return _caption;
      }
      set
      {
        _caption = value;
      }
    }

    string _description;
    public string Desctiption
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
      }
    }
    
    int _count;
    public int Count
    {
      get
      {
        return _count;
      }
      set
      {
        _count = value;
      }
    }

    public int Value
    {
      get
      {
        return Player.RealPlayer.DataRoot.GetInt32("Achievement." + _name, 0);
      }
      set
      {
        Player.RealPlayer.DataRoot.SetInt32("Achievement." + _name, value, true);
        Progress = (float)value / _count;
      }
    }

    string _name;
    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
      }
    }

    bool _oneSession;
    public bool OneSession
    {
      get
      {
        return _oneSession;
      }
      set
      {
        _oneSession = value;
      }
    }

    int[] _answerIds;
    public int[] AnswerIds
    {
      get
      {
        return _answerIds;
      }
    }
    #endregion

    public bool IsGained
    {
      get
      {
        // The achievement counts as gained once the counter reaches the target, e.g. 10 of 10.
        return Value >= Count;
      }
    }
  }
}
