// Stand-in for PriveLio.Alarm, the local-notification plug-in (outside code): keeps the notifications it is given.
using System;
using System.Collections.Generic;

namespace PriveLio
{
    public static class Alarm
    {
        public class Notification
        {
            public string title, message;
            public DateTime fireDate;
            public bool repeat;
        }

        /// <summary>The notifications waiting to fire, by id.</summary>
        public static readonly Dictionary<string, Notification> Scheduled = new Dictionary<string, Notification>();

        /// <summary>How many times a notification was scheduled.</summary>
        public static int RegisterCount { get; private set; }

        public static void Register(string id, string title, string message, DateTime fireDate, bool repeat)
        {
            Scheduled[id] = new Notification { title = title, message = message, fireDate = fireDate, repeat = repeat };
            RegisterCount++;
            UnityEngine.Debug.Log("Alarm.Register " + id + " at " + fireDate + ": " + message);
        }

        public static void Unregister(string id)
        {
            Scheduled.Remove(id);
        }
    }
}
