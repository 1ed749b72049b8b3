/*
 * Finds an achievement by name in the game-center collection and raises its counter, or zeroes the
 * counters of unfinished session-only achievements.
 */
using UnityEngine;
using Alpha;
using uxLib.GameCenter;

public static class AchievementProgress
{

  public static void IncreaseBy(string achievementName, int value = 1)
  {
    string id = uxAssembly.Instance.GetAchievementId(achievementName);
    Achievement ach = uxGameCenter.Instance.Achievements.Find(id) as Achievement;
    if(ach != null)
    {
      ach.Value += value;
    }
  }

  public static void ResetSessionAchievements()
  {
    uxAchievementsCollection achievements = uxGameCenter.Instance.Achievements;
    for(int i = 0; i < achievements.Count; i++)
    {
      Achievement ach = achievements[i] as Achievement;
      // Session achievements that are already gained keep their counter, and entries that are not
      // of type Achievement are skipped.
      if(ach != null && ach.OneSession && !ach.IsGained)
      {
        ach.Value = 0;
      }
    }
  }
}
