// Stand-in for the Play Games plugin's client interface (not the plugin itself): the calls the
// platform hands on.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void SubmitScore(string lbId, long score, Action<bool> callback);
        void UnlockAchievement(string achId, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI(string lbId);
    }
}
