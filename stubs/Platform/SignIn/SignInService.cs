// Stand-in for the platforms' sign-in services: signs in the player that PLAYER_ID and PLAYER_NICK
// name, and signs the proofs that the stand-in league server checks.
using System;
using System.Security.Cryptography;
using System.Text;

namespace SignInServices
{
    public abstract class SignInService
    {
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("sign-in stand-in");

        public string PlayerId { get; private set; }

        public string PlayerNick { get; private set; }

        /// <summary>
        /// Fails when no player is set.
        /// </summary>
        public bool Authenticate()
        {
            PlayerId = Environment.GetEnvironmentVariable("PLAYER_ID");
            PlayerNick = Environment.GetEnvironmentVariable("PLAYER_NICK") ?? string.Empty;
            return PlayerId != null;
        }

        protected static string Sign(string data)
        {
            return Convert.ToBase64String(HMACSHA256.HashData(Key, Encoding.UTF8.GetBytes(data)));
        }
    }
}
