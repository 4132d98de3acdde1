// Stand-in for the Google Play services Java bindings: the result types src/Com names, with no behaviour.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
    public sealed class Status
    {
        public Status(int statusCode)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }

    public abstract class PendingResult<R> where R : Result
    {
    }

    public abstract class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public sealed class PlayerStats
    {
    }

    public sealed class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        private readonly Status _status;
        private readonly PlayerStats _playerStats;

        public Stats_LoadPlayerStatsResultObject(Status status, PlayerStats playerStats)
        {
            _status = status;
            _playerStats = playerStats;
        }

        public Status getStatus()
        {
            return _status;
        }

        public PlayerStats getPlayerStats()
        {
            return _playerStats;
        }
    }
}
