// Stand-in for Google Play Games: signs in a local player and keeps achievements and scores in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform : ISocialPlatform
    {
        // Only tests set this; the next Authenticate then answers false.
        internal static bool SignInFails;

        private static PlayGamesPlatform _instance;

        private readonly LocalPlayer _localUser = new LocalPlayer();
        private readonly Dictionary<string, Achievement> _achievements = new Dictionary<string, Achievement>();
        private readonly Dictionary<string, long> _bestScores = new Dictionary<string, long>();

        public static bool DebugLogEnabled { get; set; }

        public ILocalUser localUser => _localUser;

        // Starts a fresh session: signed out, nothing kept.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration argument is ignored here, while the real platform builds its
            // client from it.
            _instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = _instance ?? (_instance = new PlayGamesPlatform());
            return _instance;
        }

        public bool IsAuthenticated()
        {
            return _localUser.authenticated;
        }

        public void SignOut()
        {
            _localUser.SignOut();
            Trace("signed out");
        }

        // Unknown ids give a locked record that is not kept until something changes it.
        public Achievement GetAchievement(string achievementId)
        {
            return _achievements.TryGetValue(achievementId, out Achievement achievement)
                ? achievement
                : new Achievement(achievementId);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            bool ok = IsAuthenticated();
            if (ok)
            {
                Keep(achievementId).IsUnlocked = true;
            }
            Trace("unlock " + achievementId + ": " + ok);
            // Here the callback runs at once on the calling thread, while the real platform
            // answers after a round trip to the Play Games service.
            callback?.Invoke(ok);
        }

        // The step totals live on the Play Games server, so here steps only add up; unlocking is UnlockAchievement's job.
        public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
        {
            bool ok = IsAuthenticated() && steps > 0;
            if (ok)
            {
                Achievement achievement = Keep(achievementId);
                achievement.IsIncremental = true;
                achievement.CurrentSteps += steps;
            }
            Trace("increment " + achievementId + " by " + steps + ": " + ok);
            callback?.Invoke(ok);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = IsAuthenticated();
            if (ok && (!_bestScores.TryGetValue(board, out long best) || score > best))
            {
                _bestScores[board] = score;
            }
            Trace("report score " + score + " to " + board + ": " + ok);
            callback?.Invoke(ok);
        }

        /// <summary>
        /// Here this and ShowLeaderboardUI only write to the console; the real calls open the
        /// native Play Games screens.
        /// </summary>
        public void ShowAchievementsUI()
        {
            if (!IsAuthenticated())
            {
                Debug.Log("GPGS / achievements: not signed in");
                return;
            }
            Debug.Log("GPGS / achievements: " + _achievements.Count);
            foreach (Achievement achievement in _achievements.Values)
            {
                Debug.Log("GPGS /   " + achievement);
            }
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!IsAuthenticated())
            {
                Debug.Log("GPGS / leaderboard " + leaderboardId + ": not signed in");
            }
            else if (_bestScores.TryGetValue(leaderboardId, out long best))
            {
                Debug.Log("GPGS / leaderboard " + leaderboardId + ": best " + best);
            }
            else
            {
                Debug.Log("GPGS / leaderboard " + leaderboardId + ": no score");
            }
        }

        private Achievement Keep(string achievementId)
        {
            if (!_achievements.TryGetValue(achievementId, out Achievement achievement))
            {
                achievement = new Achievement(achievementId);
                _achievements[achievementId] = achievement;
            }
            return achievement;
        }

        private static void Trace(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("GPGS / " + message);
            }
        }

        private sealed class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool, string> callback)
            {
                // Sign-in succeeds at once with no account and no dialog, unlike the real
                // platform.
                authenticated = !SignInFails;
                string message = authenticated ? "signed in as Local Player" : "sign-in failed";
                Trace(message);
                callback?.Invoke(authenticated, message);
            }

            public void SignOut()
            {
                authenticated = false;
            }
        }
    }
}
