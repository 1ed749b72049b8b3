using System;
using UnityEngine;

namespace uxLib
{
    /// <summary>
    /// Notifications the system shows at a given time while the game is away.
    /// </summary>
    public class LocalNotifications : uxUnityBridgeBehaviourSingleton<LocalNotifications>
    {
        private const string bridgeName = "LocalNotifications";

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static LocalNotifications Instance
        {
            get { return GetInstance<LocalNotifications>(bridgeName); }
        }

        protected override void CreateNativeInstance()
        {
            _bridge.Ptr = new AndroidJavaObject("com.uxlib.notifications.LocalNotificationsHelper");
        }

        protected override void DestroyNativeInstance()
        {
            _bridge.Ptr = null;
        }

        public void Init()
        {
            _bridge.Ptr.Call("init");
        }

        /// <summary>
        /// Schedules a notification; one scheduled before with the same id is replaced.
        /// </summary>
        public void ScheduleNotification(string id, string text, int badge, DateTime fireDate)
        {
            long time = (long)(fireDate.ToUniversalTime() - Epoch).TotalMilliseconds;
            _bridge.Ptr.Call("schedule", id, text, badge, time);
        }

        /// <summary>
        /// Cancels every scheduled notification and removes the shown ones.
        /// </summary>
        public void Clear()
        {
            _bridge.Ptr.Call("clear");
        }
    }
}
