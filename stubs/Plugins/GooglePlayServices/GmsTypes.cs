// Stand-in for the Google Play services Java bindings: the result types src/Com names, with no behaviour.
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Common.Api
{
    public sealed class Status
    {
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

    // Nothing here loads player stats, so no result is ever made.
    public abstract class Stats_LoadPlayerStatsResultObject : Stats_LoadPlayerStatsResult
    {
        public abstract Status getStatus();

        public abstract PlayerStats getPlayerStats();
    }
}
