namespace uxLib.GameCenter
{
    public class uxLeaderboard
    {
        public readonly string Id;

        /// <summary>
        /// The best score set, 0 while none.
        /// </summary>
        public int Score;

        public uxLeaderboard(string id)
        {
            Id = id;
        }
    }
}
