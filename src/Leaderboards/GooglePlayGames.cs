using System;
using SignInServices;

namespace Leaderboards
{
    /// <summary>
    /// Google Play Games sign-in on Android. Its ID token proves the player to the league server.
    /// </summary>
    public class GooglePlayGames : SignInLeaderboard<PlayGamesSignIn>
    {
        public void GetIdToken(Action<string> callback)
        {
            callback(service.GetIdToken());
        }
    }
}
