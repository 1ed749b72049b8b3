using System.Collections.Generic;

namespace uxLib.GameCenter
{
    public class uxLeaderboardsCollection
    {
        private readonly List<uxLeaderboard> _items = new List<uxLeaderboard>();

        internal int Count
        {
            get { return _items.Count; }
        }

        internal uxLeaderboard this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(uxLeaderboard leaderboard)
        {
            _items.Add(leaderboard);
        }

        /// <summary>
        /// Keeps the score when it beats the leaderboard's best; sent on the next Synchronize.
        /// </summary>
        public void SetScore(string id, int score)
        {
            var leaderboard = _items.Find(l => l.Id == id);
            if (score > leaderboard.Score)
                leaderboard.Score = score;
        }
    }
}
