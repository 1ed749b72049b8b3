// Stands in for com.uxlib.gamecenter.googleplay.GameCenterHelper, the Play Games side of uxLib: keeps the achievements' progress and the best scores it is sent.
using System.Collections.Generic;
using com.unity3d.player;
using UnityEngine;

namespace com.uxlib.gamecenter.googleplay
{
    public class GameCenterHelper
    {
        public static readonly Dictionary<string, float> Achievements = new Dictionary<string, float>();
        public static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();

        readonly string _unityObject;

        public GameCenterHelper(string unityObject)
        {
            _unityObject = unityObject;
        }

        public void start()
        {
            Debug.Log("Play Games: signed in");
        }

        public void setAchievementProgress(string id, float progress)
        {
            float kept;
            Achievements.TryGetValue(id, out kept);
            if (progress <= kept) return;

            Achievements[id] = progress;
            Debug.Log(progress >= 1f
                ? "Play Games: achievement " + id + " unlocked"
                : "Play Games: achievement " + id + " at " + Mathf.RoundToInt(progress * 100f) + "%");
        }

        public void submitScore(string id, int score)
        {
            int kept;
            if (Scores.TryGetValue(id, out kept) && score <= kept) return;

            Scores[id] = score;
            Debug.Log("Play Games: best score " + score + " on " + id);
        }

        public void synchronize()
        {
            UnityPlayer.UnitySendMessage(_unityObject, "OnSynchronized", string.Empty);
        }
    }
}
