/*
 * Adds an "Auth" object to each PVP request body before it is sent. Once the server has issued a
 * password, set through Password from a GetStatus reply, commands carry that password. Without
 * one, only GetStatus is allowed, and it authenticates with a Google ID token or a Game Center
 * identity signature. The password and the player id it belongs to are saved locally and dropped
 * when a different player signs in. Callers learn the outcome only through CompleteCallback, which
 * may run after HandleCommand returns.
 */
using System;
using JetBrains.Annotations;
using Leaderboards;
using Newtonsoft.Json.Linq;
using UnityEngine;
using SaveGame;

public class PVPServerPasswordHandler : ISaveable
{
    private static PVPServerPasswordHandler instance;

    /// <summary>
    /// Password captured when a fight begins, so the matching end command sends it even if a newer
    /// one arrives mid-fight. This field is not saved, so after a restart it stays empty until the
    /// next begin command.
    /// </summary>
    private string savedPassword;
    private string password;
    /// <summary>
    /// Id of the player the password belongs to; empty whenever no password is set.
    /// </summary>
    private string userId;

    static PVPServerPasswordHandler()
    {
        instance = new PVPServerPasswordHandler();
    }

    private PVPServerPasswordHandler()
    {
        savedPassword = string.Empty;
        password = string.Empty;
        userId = string.Empty;
    }

    public static PVPServerPasswordHandler Instance
    {
        get
        {
            return instance;
        }
    }

    public string Password
    {
        get
        {
            return password;
        }
        set
        {
            password = value;
            // Null and empty both count as clearing, and the owner id is emptied with the
            // password.
            if (string.IsNullOrEmpty(value))
            {
                userId = string.Empty;
                Debug.Log("Password cleared.");
            }
            else
            {
                userId = LeaderboardService.Instance.PlayerId;
                Debug.Log("Password updated.");
            }
        }
    }
    public void HandleCommand([NotNull] JObject body, CompleteCallback onCompleteCallback)
    {
        Debug.Log("HandleCommand starts.");
        if (body == null)
        {
            Debug.LogError("Body is null.");
            onCompleteCallback(false);
            return;
        }

        JToken cmdToken = null;
        if (!body.TryGetValue("Cmd", out cmdToken) || cmdToken.Type != JTokenType.String)
        {
            Debug.LogError("Cmd is broken.");
            onCompleteCallback(false);
            return;
        }

        string cmd = cmdToken.ToObject<string>();
        Debug.Log(string.Format("Cmd is {0}", cmd));

        // Any existing Auth is removed first, so the Add calls below don't meet a duplicate key.
        if (body.TryGetValue("Auth", out cmdToken))
        {
            Debug.LogWarning("Auth already exists. Removing.");
            body.Remove("Auth");
        }

        if (!string.IsNullOrEmpty(password))
        {
            Debug.Log("Password is not empty.");
            string pass = password;
            // Example: BeginFightUser with password P1 stores P1. If a later GetStatus sets P2,
            // EndFightUser still sends P1, while GetStatus itself sends P2.
            if (cmd.Equals("EndFightUser") || cmd.Equals("EndFightRoom"))
            {
                pass = savedPassword;
                Debug.Log("The saved password is used.");
            }
            if (cmd.Equals("BeginFightUser") || cmd.Equals("BeginFightRoom"))
            {
                savedPassword = password;
                Debug.Log("Current password saved for using in EndFightUser/EndFightRoom commands.");
            }
            body.Add("Auth", new JObject(new JProperty("Pass", pass)));
            Debug.Log("Command successfully handled");
            onCompleteCallback(true);
        }
        else
        {
            Debug.Log("Password is empty");
            // Without a password every other command fails at once. A GetStatus reply is what
            // supplies the password.
            if (!cmd.Equals("GetStatus"))
            {
                Debug.LogError("Only \"GetStatus\" command may take empty password.");
                onCompleteCallback(false);
                return;
            }
            // The platform is chosen by the leaderboard's runtime type, and Google is checked
            // first.
            GooglePlayGames gpg = LeaderboardService.Instance.Leaderboard as GooglePlayGames;
            IGameCenter gc = LeaderboardService.Instance.Leaderboard as IGameCenter;
            if (gpg != null)
            {
                Debug.Log("Current platform is Android");
                gpg.GetIdToken(delegate (string token)
                {
                    if (string.IsNullOrEmpty(token))
                    {
                        Debug.LogError("Google token is not received.");
                        onCompleteCallback(false);
                        return;
                    }
                    // A missing nick fails the command and also shows the player a warning
                    // message.
                    if (string.IsNullOrEmpty(((ILeaderboard)gpg).LocalPlayerAlias))
                    {
                        Debug.LogError("Google player nick is empty");
                        WarningMessageManager.Instance.ShowMessage("Google player nick is empty.");
                        onCompleteCallback(false);
                        return;
                    }
                    body.Add("Auth", new JObject
                    (
                        new JProperty("GoogleToken", token),
                        new JProperty("Nick", ((ILeaderboard)gpg).LocalPlayerAlias)
                    ));
                    onCompleteCallback(true);
                });
            }
            else if (gc != null)
            {
                IGameCenter.IdentityVerificationSignatureGeneratedCallbackIos identityVerificationSignatureGeneratedCallback = null;
                // The handler unsubscribes itself on its first call, so each signature generation
                // completes one command. The variable is assigned before use so the delegate can
                // refer to itself.
                identityVerificationSignatureGeneratedCallback = delegate (bool success, string publicKeyUrl, string signatureBase64, string saltBase64, ulong timestamp)
                {
                    gc.IdentityVerificationSignatureGeneratedIos -= identityVerificationSignatureGeneratedCallback;
                    if (success)
                    {
                        Debug.Log("Verification signature successfully generated.");
                        body.Add("Auth", new JObject
                        (
                            new JProperty("Bid", "com.selletra.wafare"),
                            new JProperty("Url", publicKeyUrl),
                            new JProperty("Sig", signatureBase64),
                            new JProperty("Slt", saltBase64),
                            new JProperty("Ts", timestamp),
                            new JProperty("Id", ((ILeaderboard)gc).LocalPlayerId),
                            new JProperty("Nick", ((ILeaderboard)gc).LocalPlayerAlias)
                        ));
                        onCompleteCallback(true);
                    }
                    else
                    {
                        Debug.LogError("Verification failed.");
                        onCompleteCallback(false);
                    }
                };
                gc.IdentityVerificationSignatureGeneratedIos += identityVerificationSignatureGeneratedCallback;
                // The signature arrives through the event, so onCompleteCallback runs later rather
                // than during this call.
                gc.GenerateIdentityVerificationSignature();
            }
            else
            {
                Debug.LogError("Unknown platform. Gpg and gc both are null");
                onCompleteCallback(false);
            }
        }
    }

    public void Init()
    {
        LeaderboardService.Instance.AuthenticationChanged += OnAuthenticationChanged;
    }

    private void OnAuthenticationChanged()
    {
        // The password is cleared only when a player is authenticated and their id differs from
        // the recorded one. A sign-out keeps it.
        bool otherPlayerSignedIn =
            LeaderboardService.Instance.IsAuthenticated &&
            !string.Equals(userId, LeaderboardService.Instance.PlayerId, StringComparison.Ordinal);
        if (otherPlayerSignedIn)
        {
            password = string.Empty;
            userId = string.Empty;
        }
    }

    void ISaveable.OnSave(ISaver saverLocal, ISaver saverServer)
    {
        // Written only to the local saver, under keys prefixed with the class name; the server
        // saver is not used.
        saverLocal.SaveItem(GetType().Name + ".password", password);
        saverLocal.SaveItem(GetType().Name + ".userId", userId);
    }

    void ISaveable.CleanupBeforeOnLoad()
    {
        password = string.Empty;
        userId = string.Empty;
    }

    void ISaveable.OnLoad(ILoader loaderLocal, ILoader loaderServer)
    {
        password = loaderLocal.LoadItem(GetType().Name + ".password", string.Empty);
        userId = loaderLocal.LoadItem(GetType().Name + ".userId", string.Empty);
    }

    /// <summary>
    /// True means the body now holds "Auth" and may be sent; false means the request must not be
    /// sent.
    /// </summary>
    public delegate void CompleteCallback(bool success);
}
