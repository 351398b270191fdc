using System;
using UnityEngine;

namespace Leaderboards
{
    /// <summary>
    /// Singleton that signs the player in through the platform's leaderboard: Game Center on iOS,
    /// Google Play Games elsewhere. AuthenticationChanged fires after each sign-in.
    /// </summary>
    public class LeaderboardService
    {
        private static LeaderboardService instance = new LeaderboardService();

        public event Action AuthenticationChanged = () => { };

        public static LeaderboardService Instance
        {
            get
            {
                return instance;
            }
        }

        public ILeaderboard Leaderboard { get; private set; }

        public bool IsAuthenticated { get; private set; }

        /// <summary>
        /// The signed-in player's id, empty before the first sign-in succeeds.
        /// </summary>
        public string PlayerId
        {
            get
            {
                return IsAuthenticated ? Leaderboard.LocalPlayerId : string.Empty;
            }
        }

        public void SignIn()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Leaderboard = new GameCenter();
            }
            else
            {
                Leaderboard = new GooglePlayGames();
            }
            Leaderboard.Authenticate(delegate (bool success)
            {
                IsAuthenticated = success;
                AuthenticationChanged();
            });
        }
    }
}
