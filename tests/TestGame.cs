using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Leaderboards;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game for all tests, started as the example starts it, with the stand-in servers in this
/// process on ports of their own.
/// </summary>
public static class TestGame
{
    public const string LeagueHost = "http://127.0.0.1:5281";

    static TestGame()
    {
        new LeagueServer(5281).Start();
        new TimeServer(5223).Start();
        Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", LeagueHost);
        Environment.SetEnvironmentVariable("NTP_SERVER", "127.0.0.1:5223");
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid()));
        Environment.SetEnvironmentVariable("PLAYER_ID", "ann");
        new GameObject("Game").AddComponent<Game>();
    }

    public static void Start()
    {
    }

    public static void SignIn(string id, string nick)
    {
        Environment.SetEnvironmentVariable("PLAYER_ID", id);
        Environment.SetEnvironmentVariable("PLAYER_NICK", nick);
        LeaderboardService.Instance.SignIn();
    }

    /// <summary>
    /// Signs in and, where no pass is stored, gets one by a first GetStatus.
    /// </summary>
    public static void SignInWithPass(string id, string nick)
    {
        SignIn(id, nick);
        if (PVPServerPasswordHandler.Instance.Password == string.Empty)
        {
            Assert.Equal(0, GetStatus().Code);
        }
    }

    public static void RunFramesUntil(Func<bool> done, double seconds = 5)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
            EngineLoop.RunFrame();
            Thread.Sleep(10);
        }
    }

    public static (Room Room, byte[] Deck, int Code, StatusData Data) GetStatus()
    {
        (Room, byte[], int, StatusData)? status = null;
        PVPServer.Instance.GetStatus((room, deck, code, data) => status = (room, deck, code, data));
        RunFramesUntil(() => status != null);
        return status.Value;
    }
}
