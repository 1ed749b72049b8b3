/*
 * Holds one quest's settings, plus two static helpers that set a baseline and then record progress
 * on QuestManager, completing the current quest once progress reaches the target.
 */
using UnityEngine;
using System;

public class Quest
{
    public int Id;
    public int Reward;
    public int TargetValue;
    public bool OneSession;

    public Action Preset;
    public Action Target;

    public string Key;
    public string Separator;

    public static void StdPreset(int value)
    {
        QuestManager.Instance.StartingValue = value;
        // The target is relative: a starting value of 40 and a quest TargetValue of 10 give 50.
        QuestManager.Instance.TargetValue = QuestManager.Instance.StartingValue + QuestManager.Instance.CurrentQuest.TargetValue;
    }

    public static void StdTarget(int value)
    {
        QuestManager.Instance.CurrentValue = value;
        if (QuestManager.Instance.CurrentValue >= QuestManager.Instance.TargetValue) QuestManager.Instance.CompleteQuest();
    }
}
