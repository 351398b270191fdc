// Stand-in for the Google Play Games sign-in service: its ID token names the player and is signed.
using System;
using System.Text;

namespace SignInServices
{
    public class PlayGamesSignIn : SignInService
    {
        public string GetIdToken()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(PlayerId)) + "." + Sign("PlayGames " + PlayerId);
        }

        /// <summary>
        /// The player that a token of this service names, or null when the token is not one of its own.
        /// </summary>
        public static string ReadIdToken(string token)
        {
            string[] parts = token.Split('.');
            string playerId = Encoding.UTF8.GetString(Convert.FromBase64String(parts[0]));
            return parts.Length == 2 && parts[1] == Sign("PlayGames " + playerId) ? playerId : null;
        }
    }
}
