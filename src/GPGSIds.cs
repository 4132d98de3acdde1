/// <summary>
/// Google Play Games achievement and leaderboard ids as string constants, one per entry, so callers
/// refer to them by name instead of repeating the id text. Being const, each value is copied into
/// the calling code at compile time, so a changed id reaches another assembly only when that
/// assembly is rebuilt.
/// </summary>
public static class GPGSIds
{
    public const string achievement_challenge_of_master = "<ACHIEVEMENT_CHALLENGE_OF_MASTER_ID>";
    public const string achievement_star_lord = "<ACHIEVEMENT_STAR_LORD_ID>";
    public const string achievement_challenge_of_newbie = "<ACHIEVEMENT_CHALLENGE_OF_NEWBIE_ID>";
    public const string achievement_awesome_challenger = "<ACHIEVEMENT_AWESOME_CHALLENGER_ID>";
    public const string achievement_challenge_of_pro = "<ACHIEVEMENT_CHALLENGE_OF_PRO_ID>";
    public const string achievement_i_found_stars = "<ACHIEVEMENT_I_FOUND_STARS_ID>";
    public const string achievement_time_for_true_ninjak = "<ACHIEVEMENT_TIME_FOR_TRUE_NINJAK_ID>";
    public const string achievement_my_first_monster = "<ACHIEVEMENT_MY_FIRST_MONSTER_ID>";
    /// <summary>
    /// Leaderboard ids sit among the achievement ids; the leaderboard_ or achievement_ prefix of
    /// each name tells which kind it is.
    /// </summary>
    public const string leaderboard_levels_completed = "<LEADERBOARD_LEVELS_COMPLETED_ID>";
    public const string achievement_star_universe = "<ACHIEVEMENT_STAR_UNIVERSE_ID>";
    public const string achievement_first_jump = "<ACHIEVEMENT_FIRST_JUMP_ID>";
    public const string achievement_crazzy_challenger = "<ACHIEVEMENT_CRAZZY_CHALLENGER_ID>";
    public const string achievement_stars_collectionner = "<ACHIEVEMENT_STARS_COLLECTIONNER_ID>";
    public const string leaderboard_stars_rating = "<LEADERBOARD_STARS_RATING_ID>";
    public const string achievement_new_challenges = "<ACHIEVEMENT_NEW_CHALLENGES_ID>";
    public const string achievement_my_personal_galaxy = "<ACHIEVEMENT_MY_PERSONAL_GALAXY_ID>";
    public const string achievement_so_cute_spider = "<ACHIEVEMENT_SO_CUTE_SPIDER_ID>";
}
