/*
 * Keeps the game's achievements and leaderboards and pushes them to a native Android helper
 * through the bridge object. Instance creates the object on first use under the uxFoundation
 * object. StartSdk must then run, and it works only when uxAssembly's GameCenter settings are
 * enabled; until then Synchronize sends nothing. Synchronize marks itself in progress and stays so
 * until the native side calls OnSynchronized back, and calls made meanwhile are dropped. Progress
 * changes of achievements reach listeners through OnAchievementChanged.
 */
using System;
using UnityEngine;

namespace uxLib.GameCenter
{
    /// <summary>
    /// Achievements and leaderboards kept here and synchronized with the game service (Play Games).
    /// </summary>
    public class uxGameCenter : uxUnityBridgeBehaviourSingleton<uxGameCenter>
    {
        private const string bridgeName = "uxGameCenter";

        public static uxGameCenter Instance
        {
            get { return GetInstance<uxGameCenter>(bridgeName); }
        }

        public readonly uxAchievementsCollection Achievements = new uxAchievementsCollection();
        public readonly uxLeaderboardsCollection Leaderboards = new uxLeaderboardsCollection();

        public event Action<uxAchievement> AchievementChanged;

        private bool _enabled;
        private bool _synchronizationInProgress;

        public bool SynchronizationInProgress
        {
            get { return _synchronizationInProgress; }
        }

        protected override void CreateNativeInstance()
        {
            // The bridge name passed here matches the object's name, so the helper's answers reach
            // this component.
            _bridge.Ptr = new AndroidJavaObject("com.uxlib.gamecenter.googleplay.GameCenterHelper", bridgeName);
        }

        protected override void DestroyNativeInstance()
        {
            _bridge.Ptr = null;
        }

        public void StartSdk()
        {
            var settings = uxAssembly.Instance.GameCenter;
            if (settings == null || !settings.Enabled)
            {
                Debug.Log("uxGameCenter is disabled");
                return;
            }

            _bridge.Ptr.Call("start");
            _enabled = true;
        }

        /// <summary>
        /// Sends every achievement's progress and every leaderboard's best score to the service;
        /// in progress until the service answers.
        /// </summary>
        public void Synchronize()
        {
            // Nothing is sent before StartSdk has enabled the service, or while an earlier round
            // still waits for its answer, so rounds never overlap.
            if (!_enabled || _synchronizationInProgress) return;

            _synchronizationInProgress = true;
            for (int i = 0; i < Achievements.Count; i++)
                _bridge.Ptr.Call("setAchievementProgress", Achievements[i].Id, Achievements[i].Progress);
            for (int i = 0; i < Leaderboards.Count; i++)
            {
                // A score of 0 means no score has been set, so that leaderboard is skipped.
                if (Leaderboards[i].Score > 0)
                    _bridge.Ptr.Call("submitScore", Leaderboards[i].Id, Leaderboards[i].Score);
            }
            _bridge.Ptr.Call("synchronize");
        }

        internal void OnAchievementChanged(uxAchievement achievement)
        {
            if (AchievementChanged != null)
                AchievementChanged(achievement);
        }

        #region Callbacks

        /// <summary>
        /// Called from the native side by name. The message text is unused, and any call clears the
        /// flag so Synchronize can run again.
        /// </summary>
        void OnSynchronized(string msg)
        {
            _synchronizationInProgress = false;
        }

        #endregion
    }
}
