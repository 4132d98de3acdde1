// Stand-in for Firebase Remote Config: only the in-app defaults; there is no config server, so a fetch fails.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public enum FetchFailureReason
    {
        Invalid,
        Throttled,
        Error
    }

    public sealed class ConfigInfo
    {
        internal ConfigInfo(LastFetchStatus status, FetchFailureReason reason)
        {
            LastFetchStatus = status;
            LastFetchFailureReason = reason;
        }

        public LastFetchStatus LastFetchStatus { get; }

        public FetchFailureReason LastFetchFailureReason { get; }

        // No fetch ever succeeds and nothing throttles, so both times stay at the epoch.
        public DateTime FetchTime => DateTime.UnixEpoch;

        public DateTime ThrottledEndTime => DateTime.UnixEpoch;
    }

    public struct ConfigValue
    {
        private readonly string _text;

        internal ConfigValue(string text)
        {
            _text = text;
        }

        public string StringValue => _text;

        public long LongValue
        {
            get
            {
                if (long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out long whole))
                {
                    return whole;
                }
                return (long)DoubleValue;
            }
        }

        public double DoubleValue
        {
            get
            {
                return double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double number)
                    ? number
                    : 0.0;
            }
        }

        public bool BooleanValue
        {
            get
            {
                string text = StringValue.Trim().ToLowerInvariant();
                return text == "true" || text == "1" || text == "yes" || text == "on";
            }
        }
    }

    public static class FirebaseRemoteConfig
    {
        private static Dictionary<string, string> _defaults = new Dictionary<string, string>();

        public static ConfigInfo Info { get; private set; } = new ConfigInfo(LastFetchStatus.Pending, FetchFailureReason.Invalid);

        // Replaces all defaults, so calling it again also resets the values between runs.
        public static void SetDefaults(IDictionary<string, object> defaults)
        {
            _defaults = defaults.ToDictionary(pair => pair.Key, pair => ToText(pair.Value));
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // Info goes from Pending to Failure with reason Error at the first fetch and stays
            // there, whereas a real fetch can end in Success.
            Info = new ConfigInfo(LastFetchStatus.Failure, FetchFailureReason.Error);
            return Task.FromException(new InvalidOperationException("Remote config: no config server to fetch from"));
        }

        // Nothing was fetched, so there is nothing to activate.
        public static bool ActivateFetched()
        {
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue(_defaults.TryGetValue(key, out string text) ? text : "");
        }

        private static string ToText(object value)
        {
            if (value is bool flag)
            {
                return flag ? "true" : "false";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }
    }
}
