// Stand-in for Google Play Games: the client configuration and the achievement record.
namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        private PlayGamesClientConfiguration(bool savedGames)
        {
            EnableSavedGames = savedGames;
        }

        public bool EnableSavedGames { get; }

        public sealed class Builder
        {
            private bool _savedGames;

            public Builder EnableSavedGames()
            {
                _savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(_savedGames);
            }
        }
    }

    public sealed class Achievement
    {
        internal Achievement(string id)
        {
            Id = id;
        }

        public string Id { get; }

        public bool IsUnlocked { get; internal set; }

        public bool IsIncremental { get; internal set; }

        public int CurrentSteps { get; internal set; }

        public override string ToString()
        {
            string state = IsUnlocked ? "unlocked" : "locked";
            return IsIncremental ? Id + ": " + state + ", " + CurrentSteps + " steps" : Id + ": " + state;
        }
    }
}
