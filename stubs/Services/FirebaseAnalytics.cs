// Stand-in for Firebase Analytics (Firebase.Analytics, the Firebase Unity SDK), which can't be had
// here: only the members AnalyticsManager calls. Each event is printed with its parameters.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal readonly string text;
        public Parameter(string parameterName, long parameterValue) { text = parameterName + "=" + parameterValue; }
        public Parameter(string parameterName, string parameterValue) { text = parameterName + "=" + parameterValue; }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterItemId = "item_id";
        public const string ParameterItemName = "item_name";

        public static void LogEvent(string name) => LogEvent(name, new Parameter[0]);

        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            LogEvent(name, new Parameter(parameterName, parameterValue));

        public static void LogEvent(string name, params Parameter[] parameters) =>
            Engine.Print("analytics", "event " + string.Join(" ", new[] { name }.Concat(parameters.Select(p => p.text))));
    }
}
