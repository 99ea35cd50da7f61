/*
 * Keeps iOS local notifications in step with the app's foreground state. Pending ones are
 * cancelled at start and on resume. On pause or quit, the injected signal is dispatched so its
 * listeners can schedule new ones through AddNotification.
 */
using System;
using UnityEngine;
using UnityEngine.iOS;

namespace Alsanor.Hex4
{
    public class NotificationService : MonoBehaviour, INotificationService
    {
        [Inject]
        public SetNotificationsSignal setNotifications { get; set; }

        private bool _paused;

        void Awake()
        {
            DeleteNotifications();
            _paused = false;
        }

        void OnApplicationQuit()
        {
            // Skipped while paused, because the pause has already dispatched the signal.
            if (!_paused)
                SetNotifications();
        }

        void OnApplicationPause(bool paused)
        {
            _paused = paused;
            if (_paused)
                SetNotifications();
            else
                DeleteNotifications();
        }

        public void AddNotification(string title, string body, DateTime time)
        {
            NotificationServices.ScheduleLocalNotification(new LocalNotification { alertAction = title, alertBody = body, fireDate = time });
        }

        private void SetNotifications()
        {
            if (setNotifications != null)
                setNotifications.Dispatch();
        }

        private void DeleteNotifications()
        {
            NotificationServices.CancelAllLocalNotifications();
        }
    }
}
