using UnityEngine;

namespace uxLib.GameCenter
{
    /// <summary>
    /// An achievement: its progress goes from 0 to 1; at 1 it is completed and stays so.
    /// </summary>
    public class uxAchievement
    {
        public readonly string Id;

        private float _progress;

        public uxAchievement(string id)
        {
            Id = id;
        }

        /// <summary>
        /// Sets the progress it starts with, without raising AchievementChanged.
        /// </summary>
        public void Initialize(float progress)
        {
            _progress = Mathf.Clamp01(progress);
        }

        public float Progress
        {
            get { return _progress; }
            set
            {
                value = Mathf.Clamp01(value);
                if (Completed || value == _progress) return;

                _progress = value;
                uxGameCenter.Instance.OnAchievementChanged(this);
            }
        }

        public bool Completed
        {
            get { return _progress >= 1f; }
        }
    }
}
