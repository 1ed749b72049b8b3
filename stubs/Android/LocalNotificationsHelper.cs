// Stands in for com.uxlib.notifications.LocalNotificationsHelper, the Android notifications side of uxLib: lists the notifications scheduled and not cleared.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.uxlib.notifications
{
    public class LocalNotificationsHelper
    {
        public static readonly List<string> Scheduled = new List<string>();

        public void init()
        {
        }

        public void schedule(string id, string text, int badge, long triggerAtMillis)
        {
            var time = DateTimeOffset.FromUnixTimeMilliseconds(triggerAtMillis).UtcDateTime;
            var line = id + " at " + time.ToString("u") + ", badge " + badge + ": " + text;
            Scheduled.RemoveAll(n => n.StartsWith(id + " "));
            Scheduled.Add(line);
            Debug.Log("Notification scheduled: " + line);
        }

        public void clear()
        {
            Scheduled.Clear();
            Debug.Log("Notifications cleared");
        }
    }
}
