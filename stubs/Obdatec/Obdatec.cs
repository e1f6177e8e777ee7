// Stand-in for the Obdatec analytics SDK (outside code): records what it is sent and logs it.
using System.Collections.Generic;

namespace Obdatec
{
    public abstract class TjBase
    {
        public abstract void TJCustomEvent(string eventName, Dictionary<string, string> attributes);
    }

    public class TjManager : TjBase
    {
        public class Event
        {
            public string name;
            public Dictionary<string, string> attributes;
        }

        /// <summary>
        /// Every event sent, oldest first.
        /// </summary>
        public static List<Event> events = new List<Event>();

        /// <summary>
        /// The one instance, the same that MonoSingleton hands out.
        /// </summary>
        public static TjManager Instance => (TjManager)Extend.MonoSingleton<TjManager, TjBase>.Instance;

        public override void TJCustomEvent(string eventName, Dictionary<string, string> attributes)
        {
            events.Add(new Event { name = eventName, attributes = attributes });

            string text = "";
            if (attributes != null)
            {
                foreach (var pair in attributes)
                {
                    text += " " + pair.Key + "=" + pair.Value;
                }
            }
            UnityEngine.Debug.Log("Obdatec.TJCustomEvent " + eventName + text);
        }
    }
}

namespace Obdatec.Extend
{
    public class MonoSingleton<T, TBase> where T : TBase, new()
    {
        static TBase instance;

        public static TBase Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}
