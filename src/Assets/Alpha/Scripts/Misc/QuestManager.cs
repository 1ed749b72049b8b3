/*
 * Keeps one active quest for the player, created on first access and attached to the scene
 * controller. On first launch it starts a fixed quest; otherwise it restores the quest saved in
 * player data. Each frame, Update recomputes the time left until the next quest time and rolls a
 * random new quest once that time has passed. CompleteQuest pays the reward and pushes the next
 * quest time forward.
 */
using System;
using System.Linq;
using UnityEngine;
using static Alpha.Player;

public class QuestManager : MonoBehaviour
{
    private static QuestManager _instance;

    public Quest CurrentQuest;

    private int _startingValue;
    public int TargetValue;
    public int CurrentValue;

    public bool QuestCompleted;
    public bool NewQuestCreated;

    public TimeSpan TimeLeft;

    public static QuestManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Alpha.SceneController.Instance.gameObject.AddComponent<QuestManager>();
                // With dontLoad set, 27 is used directly as an index and no saved data is read.
                if (RealPlayer.FirstLaunch) _instance.LoadQuest(27, true);
                else _instance.LoadProgress();
            }

            return _instance;
        }
    }

    public int StartingValue
    {
        get
        {
            return _startingValue;
        }
        set
        {
            _startingValue = value;
            // Setting the start also resets CurrentValue, so restored progress restarts at the
            // saved starting value.
            CurrentValue = value;
        }
    }

    public void CheckQuest()
    {
        if (CurrentQuest != null)
            CurrentQuest.Target();
    }

    public Quest FindQuest(int id)
    {
        foreach (Quest quest in Quests.All)
        {
            if (quest.Id == id)
                return quest;
        }

        Debug.Log(string.Format("Quest {0} not found!", id));
        // An unknown id falls back to a random quest. It is preset and saved at once, so the
        // stored id is replaced.
        CurrentQuest = Quests.All[Help.Random.Next(Quests.All.Length)];
        if (CurrentQuest.Preset != null) CurrentQuest.Preset();
        SaveProgress();
        return CurrentQuest;
    }

    public void RefreshQuest()
    {
        if (CurrentQuest != null && CurrentQuest.OneSession) CurrentQuest.Preset();
    }

    public void CompleteQuest()
    {
        Debug.Log("Quest completed!");
        RealPlayer.Consul += CurrentQuest.Reward;

        // Cheat mode waits 15 minutes after completion, against one hour in LoadQuest.
        if (uxAssembly.Instance.CheatMode) RealPlayer.NextQuestTime = RealPlayer.SafeUtcNow.AddMinutes(15);
        else RealPlayer.NextQuestTime = RealPlayer.SafeUtcNow.AddDays(1);

        QuestCompleted = true;

        AchievementProgress.IncreaseBy("Performer", 1);
    }

    public void LoadQuest(int id = -1, bool dontLoad = false)
    {
        if (id < 0 || dontLoad)
        {
            Debug.Log("Creating new quest...");

            // Here id indexes Quests.All by position and is not matched against Quest.Id as
            // FindQuest does.
            if (dontLoad == false)
            id = Help.Random.Next(Quests.All.Length);
            CurrentQuest = Quests.All[id];

            if (uxAssembly.Instance.CheatMode) RealPlayer.NextQuestTime = RealPlayer.SafeUtcNow.AddHours(1);
            else RealPlayer.NextQuestTime = RealPlayer.SafeUtcNow.AddDays(1);

            if (CurrentQuest.Preset != null) CurrentQuest.Preset();
            NewQuestCreated = true;
        }
        else
        {
            Debug.Log("Loading saved quest...");
            CurrentQuest = FindQuest(id);
        }
    }

    public void SaveProgress()
    {
        RealPlayer.DataRoot.SetInt32("Quest.CurrentQuest", CurrentQuest == null ? -1 : CurrentQuest.Id, true);
        RealPlayer.DataRoot.SetInt32("Quest.StartingValue", StartingValue, true);
        RealPlayer.DataRoot.SetInt32("Quest.TargetValue", TargetValue, true);
    }

    public void LoadProgress()
    {
        int questId = RealPlayer.DataRoot.GetInt32("Quest.CurrentQuest", -1);
        if (questId >= 0)
        {
            // A nonnegative id with dontLoad false goes through FindQuest.
            LoadQuest(questId);
            StartingValue = RealPlayer.DataRoot.GetInt32("Quest.StartingValue", 0);
            TargetValue = RealPlayer.DataRoot.GetInt32("Quest.TargetValue", 0);

            // Checking if the quest is completed
            if (QuestControl.Instance.CurrentStatus == QuestControl.Status.ActiveQuest)
                CurrentQuest.Target();
        }
    }

    public void Update()
    {
        TimeLeft = RealPlayer.NextQuestTime - RealPlayer.SafeUtcNow;
        // LoadQuest moves the next quest time ahead, so a new quest is created once per period,
        // not every frame.
        if (TimeLeft.TotalSeconds < 0) LoadQuest();
    }
}
