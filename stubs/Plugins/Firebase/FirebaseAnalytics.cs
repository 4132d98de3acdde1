// Stand-in for Firebase Analytics: events and user properties are printed, not sent.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        public Parameter(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public Parameter(string name, long value)
        {
            Name = name;
            Value = value;
        }

        public Parameter(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }

        public override string ToString()
        {
            return Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLevelStart = "level_start";
        public const string EventLevelEnd = "level_end";
        public const string EventLogin = "login";
        public const string ParameterLevelName = "level_name";
        public const string ParameterLevel = "level";
        public const string ParameterCharacter = "character";
        public const string ParameterScore = "score";
        public const string ParameterCurrency = "currency";
        public const string ParameterSuccess = "success";

        public static void LogEvent(string name)
        {
            Debug.Log("Firebase Analytics / event: " + name);
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            string list = string.Join(", ", (parameters ?? new Parameter[0]).Select(p => p.ToString()));
            Debug.Log("Firebase Analytics / event: " + name + " (" + list + ")");
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("Firebase Analytics / user property: " + name + " = " + property);
        }
    }
}
