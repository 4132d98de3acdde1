// Stand-in for Google Play Games: the client configuration and the achievement record.
namespace GooglePlayGames.BasicApi
{
    // Holds nothing: there are no saved games here, so no option changes anything.
    public sealed class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public sealed class Builder
        {
            public Builder EnableSavedGames()
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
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
