// Stand-in for the Game Center sign-in service: its identity signature covers the player, a salt
// and a timestamp.
using System;
using System.Security.Cryptography;

namespace SignInServices
{
    public class GameCenterSignIn : SignInService
    {
        public const string PublicKeyUrl = "https://game-center.stand-in/key";

        public void GenerateIdentityVerificationSignature(Action<bool, string, string, string, ulong> callback)
        {
            string salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(8));
            ulong timestamp = (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            callback(PlayerId != null, PublicKeyUrl, Sign(PlayerId + salt + timestamp), salt, timestamp);
        }

        public static bool Verify(string playerId, string signature, string salt, ulong timestamp)
        {
            return signature == Sign(playerId + salt + timestamp);
        }
    }
}
