// Stands in for the Simple Android Notifications plug-in's NotificationManager: keeps the
// scheduled notifications in memory by Id and logs them instead of handing them to Android.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        private static readonly Dictionary<int, NotificationParams> scheduled = new Dictionary<int, NotificationParams>();

        /// <summary>
        /// What is scheduled now, read-only.
        /// </summary>
        public static IReadOnlyCollection<NotificationParams> Scheduled
        {
            get { return scheduled.Values; }
        }

        public static void SendCustom(NotificationParams notificationParams)
        {
            scheduled[notificationParams.Id] = notificationParams;
            Debug.Log("Notification " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title);
        }

        public static void Cancel(int id)
        {
            scheduled.Remove(id);
            Debug.Log("Notification " + id + " cancelled");
        }

        public static void CancelAll()
        {
            scheduled.Clear();
            Debug.Log("All notifications cancelled");
        }
    }
}
