// Stands in for com.uxlib.flurry.FlurryHelper, the Flurry analytics side of uxLib: records every event it is given.
using System.Collections.Generic;
using UnityEngine;

namespace com.uxlib.flurry
{
    public class FlurryHelper
    {
        public static readonly List<string> Events = new List<string>();

        public void start()
        {
            Debug.Log("Flurry: session started");
        }

        public void logEvent(string eventName, string[] parameters, bool timed)
        {
            Record((timed ? "begin " : string.Empty) + Describe(eventName, parameters));
        }

        public void endTimedEvent(string eventName, string[] parameters)
        {
            Record("end " + Describe(eventName, parameters));
        }

        static string Describe(string eventName, string[] parameters)
        {
            var pairs = new List<string>();
            for (int k = 0; k + 1 < parameters.Length; k += 2)
                pairs.Add(parameters[k] + "=" + parameters[k + 1]);
            return pairs.Count == 0 ? eventName : eventName + " {" + string.Join(", ", pairs) + "}";
        }

        static void Record(string line)
        {
            Events.Add(line);
            Debug.Log("Flurry: " + line);
        }
    }
}
