// Stand-in for the Play Games plugin's platform (not the plugin itself): the social platform the
// game activates; sign-in, scores, achievements and their UIs go through the client that
// PlayGamesClientFactory returns.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        internal readonly IPlayGamesClient client;

        PlayGamesPlatform(IPlayGamesClient client)
        {
            this.client = client;
        }

        /// <summary>Makes Play Games the active social platform, once per start of the game.</summary>
        public static void Activate()
        {
            if (!(Social.Active is PlayGamesPlatform))
            {
                Social.Active = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient());
            }
        }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get { return client.IsAuthenticated(); } }
        public void Authenticate(Action<bool> callback) { client.Authenticate(callback); }

        public void ReportScore(long score, string board, Action<bool> callback) { client.SubmitScore(board, score, callback); }

        /// <summary>Progress of 100 unlocks the achievement; partial progress is not kept.</summary>
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100) client.UnlockAchievement(achievementID, callback);
            else callback(false);
        }

        public void ShowAchievementsUI() { client.ShowAchievementsUI(); }
        public void ShowLeaderboardUI() { client.ShowLeaderboardUI(null); }
        public void ShowLeaderboardUI(string lbId) { client.ShowLeaderboardUI(lbId); }
    }
}
