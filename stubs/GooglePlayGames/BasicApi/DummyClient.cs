// Stand-in for the Play Games plugin's editor client (not the plugin itself): there is no Play
// Games service in the editor, so sign-in fails and nothing is kept.
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback) { callback(false); }
        public bool IsAuthenticated() { return false; }
        public void SubmitScore(string lbId, long score, Action<bool> callback) { callback(false); }
        public void UnlockAchievement(string achId, Action<bool> callback) { callback(false); }
        public void ShowAchievementsUI() { Debug.Log("Play Games: no achievements UI in the editor"); }
        public void ShowLeaderboardUI(string lbId) { Debug.Log("Play Games: no leaderboard UI in the editor"); }
    }
}
