#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || UNITY_PS4 || UNITY_WSA) && !UNITY_EDITOR


namespace GooglePlayGames.BasicApi
{
    // Summary:
    //     Specifies the collection to be used when loading metadata about leaderboards.
    public enum LeaderboardCollection
    {
        // Summary:
        //     A public collection.
        Public = 1,
        //
        // Summary:
        //     A collection for the social network.
        Social = 2
    }
}
#endif
