// Stand-in for Firebase Analytics (Firebase.Analytics), an analytics service: it keeps what was logged and does nothing else.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public Parameter(string parameterName, string parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { name = parameterName; value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { name = parameterName; value = parameterValue; }

        public string name { get; }
        public object value { get; }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// The real class has no such list and sends events to Firebase instead.
        /// </summary>
        public static readonly List<(string name, Parameter[] parameters)> loggedEvents = new List<(string, Parameter[])>();

        public static void LogEvent(string name, params Parameter[] parameters) => loggedEvents.Add((name, parameters));
    }
}
