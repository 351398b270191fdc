/*
 * Sends PVP commands to a JSON-over-HTTP server and turns the replies into typed callbacks. Each
 * public command builds a JSON body, wraps a reply parser in an Action and passes both to
 * DoRequest. DoRequest tags the body with the command name and protocol version, and it refuses to
 * repeat a command that is still in flight. Request then has PVPServerPasswordHandler add
 * authentication, and on success CoRequest posts the body from a coroutine run on Game.Instance.
 * Any failure reaches the parser as null, so the caller's callback then receives nulls and -1
 * defaults.
 */
using System;
using System.Collections;
using System.Text;
using JetBrains.Annotations;
using Leaderboards;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class PVPServer
{
    /// <summary>
    /// Sent as "Ver" in every request body.
    /// </summary>
    private const int ServerVersion = 10;
    private const string ServerUrlProd = "https://pvp-server.example/prod/a";
    private const string ServerUrlTest = "https://pvp-server.example/test/a";
    private static PVPServer instance = new PVPServer();
    
    /// <summary>
    /// Currently executing unity web request.
    /// </summary>
    private UnityWebRequest request;
    /// <summary>
    /// Command that is executing currently by <see cref="PVPServer"/>.
    /// </summary>
    private CommandType currentCommand;

    private PVPServer()
    {
        request = null;
    }

    public static PVPServer Instance
    {
        get
        {
            return instance;
        }
    }

    public void Init()
    {
        LeaderboardService.Instance.AuthenticationChanged += OnAuthenticationChanged;
    }

    private string GetServerUrl()
    {
        // Production and production-testing builds use the production endpoint; every other build
        // uses the test one.
        if (Game.IsProduction || Game.IsProductionTesting)
        {
            return ServerUrlProd;
        }
        return ServerUrlTest;
    }

    private void OnAuthenticationChanged()
    {
        // If the player becomes authenticated while a send is running, that send is aborted and
        // the reference dropped.
        if (LeaderboardService.Instance.IsAuthenticated && request != null)
        {
            request.Abort();
            request = null;
        }
    }

    public void GetStatus(GetStatusCallback callback)
    {
        JObject body = new JObject();
        JObject data = new JObject();
        data.Add("Coins", MoneyManager.Instance.Coins);
        data.Add("Rk", RankStorage.Instance.PlayerLevel);
        data.Add("Ses", Analytics.Instance.SessionCount);
        // The deck and bus go out only when the manager flags a pending deck with at least one
        // entry. The flag is cleared as the data is added, whatever the outcome of the request.
        if (PVPManager.Instance.NeedSendDeck && PVPManager.Instance.PVPDeck != null && PVPManager.Instance.PVPDeck.Count > 0)
        {
            PVPManager.Instance.NeedSendDeck = false;
            data.Add("Deck", PVPManager.Instance.GetDeckInfoForPVPServer());
            data.Add("Bus", BusManager.Instance.GetBusInfoForPVPServer());
        }
        body.Add("Data", data);

        Action<JObject> action = delegate(JObject obj)
        {
            JToken token = null;
            Room room = null;
            byte[] deck = null;
            int statusCode = -1;
            StatusData statusData = null;
            // Every key is optional, and a missing key leaves its default: null, or -1 for the
            // status code.
            if (obj != null)
            {
                if (obj.TryGetValue("Room", out token))
                {
                    room = Room.FromJson((JObject)token);
                }
                if (obj.TryGetValue("Deck", out token))
                {
                    deck = token.ToObject<byte[]>();
                }
                if (obj.TryGetValue("Status", out token))
                {
                    statusCode = token.ToObject<int>();
                }
                if (obj.TryGetValue("StatusData", out token))
                {
                    statusData = StatusData.FromJson((JObject)token);
                }
                // A "Pass" value goes to PVPServerPasswordHandler, whose setter also records the
                // current player id. Later commands authenticate with this password instead of a
                // platform token.
                if (obj.TryGetValue("Pass", out token))
                {
                    PVPServerPasswordHandler.Instance.Password = token.ToObject<string>();
                }
            }
            // The callback runs even when obj is null after a failed authentication or request.
            callback(room, deck, statusCode, statusData);
        };
        DoRequest(CommandType.GetStatus, body, action);
    }

    public void BeginFightUser(string rivalGcid, BeginFightUserCallback callback)
    {
        // The rival's id is sent as "UserId" inside "Data", the same shape EndFightUser uses.
        JObject body = new JObject
        (
            new JProperty("Data", new JObject
            (
                new JProperty("UserId", rivalGcid)
            ))
        );

        Action<JObject> action = delegate(JObject obj)
        {
            JToken token = null;
            Room room = null;
            byte[] deck = null;
            byte[] bus = null;
            if (obj != null)
            {
                if (obj.TryGetValue("Room", out token))
                {
                    room = Room.FromJson((JObject)token);
                }
                if (obj.TryGetValue("Deck", out token))
                {
                    deck = token.ToObject<byte[]>();
                }
                if (obj.TryGetValue("Bus", out token))
                {
                    bus = token.ToObject<byte[]>();
                }
            }
            callback(room, deck, bus);
        };
        DoRequest(CommandType.BeginFightUser, body, action);
    }

    public void EndFightUser(string rivalGcid, EndFightUserCallback callback)
    {
        JObject body = new JObject
        (
            new JProperty("Data", new JObject
            (
                new JProperty("UserId", rivalGcid)
            ))
        );

        Action<JObject> action = delegate(JObject obj)
        {
            JToken token = null;
            Room room = null;
            if (obj != null)
            {
                if (obj.TryGetValue("Room", out token))
                {
                    room = Room.FromJson((JObject)token);
                }
            }
            callback(room);
        };
        DoRequest(CommandType.EndFightUser, body, action);
    }

    public void BeginFightRoom(BeginFightRoomCallback callback)
    {
        JObject body = new JObject();

        Action<JObject> action = delegate(JObject obj)
        {
            JToken token = null;

            string[] userIds = null;
            string[] nicks = null;
            byte[][] decks = null;
            byte[][] buses = null;
            int[] defeated = null;
            // -1 means the reply carried no InstaPromoteWins value.
            int instaPromoteWins = -1;

            if (obj != null)
            {
                if (obj.TryGetValue("UserIds", out token))
                {
                    userIds = token.ToObject<string[]>();
                }
                if (obj.TryGetValue("Nicks", out token))
                {
                    nicks = token.ToObject<string[]>();
                }
                if (obj.TryGetValue("Decks", out token))
                {
                    decks = token.ToObject<byte[][]>();
                }
                if (obj.TryGetValue("Defeated", out token))
                {
                    defeated = token.ToObject<int[]>();
                }
                if (obj.TryGetValue("InstaPromoteWins", out token))
                {
                    instaPromoteWins = token.ToObject<int>();
                }
                if (obj.TryGetValue("Buses", out token))
                {
                    buses = token.ToObject<byte[][]>();
                }
            }
            callback(userIds, nicks, decks, buses, defeated, instaPromoteWins);
        };
        DoRequest(CommandType.BeginFightRoom, body, action);
    }

    public void EndFightRoom([NotNull] string[] defeated, Action<Room, int> callback)
    {
        // The defeated ids are sent as a JSON array under "Data"."Defeated".
        JObject body = new JObject
        (
            new JProperty("Data", new JObject
            (
                new JProperty("Defeated", new JArray(defeated))
            ))
        );

        Action<JObject> action = delegate(JObject obj)
        {
            JToken token = null;

            Room room = null;
            int statusCode = -1;

            if (obj != null)
            {
                if (obj.TryGetValue("Room", out token))
                {
                    room = Room.FromJson((JObject)token);
                }
                if (obj.TryGetValue("Status", out token))
                {
                    statusCode = token.ToObject<int>();
                }
            }
            callback(room, statusCode);
        };
        DoRequest(CommandType.EndFightRoom, body, action);
    }

    private void DoRequest(CommandType cmd, JObject body, Action<JObject> callback)
    {
        // A repeated GetStatus while one is running is answered at once with null, so its caller
        // gets the empty defaults. A repeat of any other command throws. Different commands are
        // not blocked against each other.
        if (currentCommand == cmd)
        {
            if (cmd == CommandType.GetStatus)
            {
                callback(null);
                return;
            }
            throw new Exception("already executing command " + cmd);
        }

        currentCommand = cmd;
        // "Cmd" is added here because PVPServerPasswordHandler reads it to choose which
        // authentication to attach.
        body.Add("Cmd", cmd.ToString());
        body.Add("Ver", ServerVersion);

        Request(body, delegate (JObject obj)
        {
            // The busy marker is cleared before the caller's callback runs, so that callback may
            // start the same command again.
            currentCommand = CommandType.None;
            callback(obj);
        });
    }

    private void Request(JObject body, Action<JObject> callback)
    {
        // Authentication may finish later, while waiting for a platform token or signature. On
        // failure no HTTP request is made and the callback gets null.
        PVPServerPasswordHandler.Instance.HandleCommand(body, delegate(bool success)
        {
            if (success)
            {
                Game.Instance.StartCoroutine(CoRequest(body, callback));
            }
            else
            {
                callback(null);
            }
        });
    }

    private IEnumerator CoRequest(JObject body, Action<JObject> callback)
    {
        JObject response = null;
        try
        {
            // The using block disposes the request at its end, and the two dispose flags make it
            // dispose the upload and download handlers too.
            using(UnityWebRequest request = new UnityWebRequest(GetServerUrl(), UnityWebRequest.kHttpVerbPOST))
            {
                this.request = request;
                request.disposeUploadHandlerOnDispose = true;
                request.disposeDownloadHandlerOnDispose = true;

                request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body.ToString(Formatting.None)));
                request.downloadHandler = new DownloadHandlerBuffer();
                request.SetRequestHeader("Content-Type", "application/json");

                Debug.Log("request " + body["Cmd"]);

                // The coroutine resumes once the send completes. Network errors are only logged,
                // and non-200 codes are logged as errors with the response text. In both cases
                // response stays null.
                yield return request.SendWebRequest();
                if (request.isNetworkError)
                {
                    Debug.Log(request.error);
                }
                else
                {
                    if (request.responseCode != 200)
                    {
                        Debug.LogError("response code " + request.responseCode + ", response text " + request.downloadHandler.text);
                    }
                    else
                    {
                        string text = request.downloadHandler.text;
                        Debug.Log("PVPServer response received");
                        JToken token = null;
                        try
                        {
                            // Text that fails to parse is logged and leaves token null. The reply
                            // is expected to be a JSON object at the top level.
                            token = JToken.Parse(text);
                        }
                        catch (JsonReaderException ex)
                        {
                            Debug.LogError(ex.ToString());
                        }
                        if (token == null)
                        {
                            Debug.LogError("response parse error");
                        }
                        else
                        {
                            response = (JObject)token;
                        }
                    }
                }
            }
        }
        finally
        {
            // The finally block clears the field even when the coroutine stops early or throws.
            this.request = null;
        }

        // Runs once, after cleanup, and passes null on every failure path.
        callback(response);
    }

    /// <summary>
    /// Any array is null when the reply lacked its key; instaPromoteWins is -1 in that case.
    /// </summary>
    public delegate void BeginFightRoomCallback
    (
        [CanBeNull] string[] userIds, 
        [CanBeNull] string[] nicks, 
        [CanBeNull] byte[][] decks, 
        [CanBeNull] byte[][] buses, 
        [CanBeNull] int[] defeated, 
        int instaPromoteWins
    );

    public delegate void BeginFightUserCallback
    (
        [CanBeNull] Room room, 
        [CanBeNull] byte[] deck, 
        [CanBeNull] byte[] bus
    );

    /// <summary>
    /// The member names are sent verbatim as "Cmd" through ToString, and PVPServerPasswordHandler
    /// compares against these same strings, so renaming a member changes the protocol.
    /// </summary>
    private enum CommandType
    {
        None,
        GetStatus,
        BeginFightUser,
        EndFightUser,
        BeginFightRoom,
        EndFightRoom
    }

    public delegate void EndFightRoomCallback
    (
        [CanBeNull] Room room, 
        int statusCode
    );

    public delegate void EndFightUserCallback
    (
        [CanBeNull] Room room
    );

    public delegate void GetStatusCallback
    (
        [CanBeNull] Room room, 
        [CanBeNull] byte[] deck, 
        int statusCode, 
        [CanBeNull] StatusData statusData
    );
}
