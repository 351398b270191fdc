using SignInServices;

namespace Leaderboards
{
    /// <summary>
    /// Game Center sign-in on iOS. Its identity signature proves the player to the league server.
    /// </summary>
    public class GameCenter : SignInLeaderboard<GameCenterSignIn>, IGameCenter
    {
        public event IGameCenter.IdentityVerificationSignatureGeneratedCallbackIos IdentityVerificationSignatureGeneratedIos = delegate { };

        public void GenerateIdentityVerificationSignature()
        {
            service.GenerateIdentityVerificationSignature(delegate (bool success, string publicKeyUrl, string signature, string salt, ulong timestamp)
            {
                IdentityVerificationSignatureGeneratedIos(success, publicKeyUrl, signature, salt, timestamp);
            });
        }
    }
}
