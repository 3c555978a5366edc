/*
 * Picks the Play Games client: a dummy one inside the Unity editor, the Android client in any
 * built player.
 */
using GooglePlayGames.Android;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            if (Application.isEditor)
            {
                return new DummyClient();
            }

            return new AndroidClient();
        }
    }
}
