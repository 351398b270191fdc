using System;

namespace Leaderboards
{
    /// <summary>
    /// A platform's sign-in and the player it signed in.
    /// </summary>
    public interface ILeaderboard
    {
        string LocalPlayerId { get; }
        string LocalPlayerAlias { get; }

        /// <summary>
        /// Signs the player in and reports whether that succeeded.
        /// </summary>
        void Authenticate(Action<bool> callback);
    }
}
