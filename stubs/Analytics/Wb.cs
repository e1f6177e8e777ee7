// Stand-in for the Wb analytics SDK (outside code): TjManager records what it is sent and logs it.
using System.Collections.Generic;
using System.Linq;

namespace Wb
{
    public class TjManager
    {
        public class Call
        {
            public string method;   // "TJCustomEvent" or "FinishLevel"
            public string id;
            public Dictionary<string, string> attributes;
            public string info;
        }

        public static TjManager Instance { get; } = new TjManager();

        /// <summary>Every call, oldest first.</summary>
        public static readonly List<Call> calls = new List<Call>();

        public void TJCustomEvent(string id, Dictionary<string, string> attributes)
        {
            calls.Add(new Call { method = "TJCustomEvent", id = id, attributes = attributes });
            string text = attributes == null ? "" : string.Concat(attributes.Select(p => " " + p.Key + "=" + p.Value));
            UnityEngine.Debug.Log("Wb.TJCustomEvent " + id + text);
        }

        public void FinishLevel(string levelId, string info)
        {
            calls.Add(new Call { method = "FinishLevel", id = levelId, info = info });
            UnityEngine.Debug.Log("Wb.FinishLevel " + levelId + " " + info);
        }
    }
}
