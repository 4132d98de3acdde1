#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || UNITY_PS4 || UNITY_WSA) && !UNITY_EDITOR


namespace GooglePlayGames.BasicApi
{
    // Summary:
    //     Used for specifying what kind of data should be returned by various methods of
    //     GooglePlayGames.BasicApi.ISavedGameClient interface and encapsulated by the
    //     returned GooglePlayGames.BasicApi.SavedGame.SavedGameMetadata.
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }
}
#endif
