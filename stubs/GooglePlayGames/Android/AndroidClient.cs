// Stand-in for the Play Games service on a phone (not the plugin or the service): sign-in
// succeeds; a signed-in player's best scores and unlocked achievements are kept for the run; a
// player not signed in is refused; the UIs print what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Android
{
    public class AndroidClient : IPlayGamesClient
    {
        bool signedIn;
        /// <summary>Best score per leaderboard: the lowest, as the game's boards rank times.</summary>
        internal readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        internal readonly HashSet<string> achievements = new HashSet<string>();
        /// <summary>What each UI showed, in order.</summary>
        internal readonly List<string> shown = new List<string>();

        public void Authenticate(Action<bool> callback)
        {
            signedIn = true;
            callback(true);
        }

        public bool IsAuthenticated() { return signedIn; }

        public void SubmitScore(string lbId, long score, Action<bool> callback)
        {
            if (signedIn)
            {
                long best;
                scores[lbId] = scores.TryGetValue(lbId, out best) ? Math.Min(best, score) : score;
            }
            callback(signedIn);
        }

        public void UnlockAchievement(string achId, Action<bool> callback)
        {
            if (signedIn) achievements.Add(achId);
            callback(signedIn);
        }

        public void ShowAchievementsUI()
        {
            Show(signedIn ? "achievements: " + string.Join(", ", achievements) : "sign in to see achievements");
        }

        public void ShowLeaderboardUI(string lbId)
        {
            if (!signedIn) { Show("sign in to see leaderboards"); return; }
            Show(lbId == null ? "leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value))
                : "leaderboard " + lbId + ": " + (scores.ContainsKey(lbId) ? scores[lbId].ToString() : "no score"));
        }

        void Show(string ui)
        {
            shown.Add(ui);
            Debug.Log("Play Games UI: " + ui);
        }
    }
}
