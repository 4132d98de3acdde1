// Stand-in for Firebase Analytics: events and user properties are printed, not sent.
using System;
using System.Globalization;
using UnityEngine;

namespace Firebase.Analytics
{
    public sealed class Parameter
    {
        private readonly string _text;

        public Parameter(string name, string value) : this(name, (object)value)
        {
        }

        public Parameter(string name, long value) : this(name, (object)value)
        {
        }

        public Parameter(string name, double value) : this(name, (object)value)
        {
        }

        private Parameter(string name, object value)
        {
            _text = name + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return _text;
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
            Debug.Log("Firebase Analytics / event: " + name + " (" + string.Join(", ", (object[])parameters) + ")");
        }

        public static void SetUserProperty(string name, string property)
        {
            Debug.Log("Firebase Analytics / user property: " + name + " = " + property);
        }
    }
}
