#if (UNITY_ANDROID || (UNITY_IPHONE && !NO_GPGS) || UNITY_PS4 || UNITY_WSA) && !UNITY_EDITOR


namespace GooglePlayGames.BasicApi
{
    public enum Gravity
    {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }

    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}

#endif
