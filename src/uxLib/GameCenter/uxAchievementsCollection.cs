/*
 * A list of achievements kept in the order they were added, read by index and count, and searched
 * by Id.
 */
using System.Collections.Generic;

namespace uxLib.GameCenter
{
    public class uxAchievementsCollection
    {
        private readonly List<uxAchievement> _items = new List<uxAchievement>();

        public int Count
        {
            get { return _items.Count; }
        }

        public uxAchievement this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(uxAchievement achievement)
        {
            _items.Add(achievement);
        }

        public uxAchievement Find(string id)
        {
            // Returns the first achievement whose Id equals id, or null when none does; Add never
            // checks for a repeated Id.
            return _items.Find(a => a.Id == id);
        }
    }
}
