/*
 * Wraps a platform sign-in service as an ILeaderboard: the type argument picks the service, made
 * once per leaderboard, whose player id and nick the interface reads.
 */
using System;
using SignInServices;

namespace Leaderboards
{
    /// <summary>
    /// A leaderboard over a platform's sign-in service, which holds the signed-in player.
    /// </summary>
    public abstract class SignInLeaderboard<TService> : ILeaderboard where TService : SignInService, new()
    {
        protected readonly TService service = new TService();

        string ILeaderboard.LocalPlayerId
        {
            get
            {
                return service.PlayerId;
            }
        }

        string ILeaderboard.LocalPlayerAlias
        {
            get
            {
                return service.PlayerNick;
            }
        }

        void ILeaderboard.Authenticate(Action<bool> callback)
        {
            // The callback runs before this method returns, with the service's own result.
            callback(service.Authenticate());
        }
    }
}
