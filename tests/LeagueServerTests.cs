/*
 * Drives PVPServer's league commands through TestGame, running engine frames until each callback
 * fires. A rival, rita, signs in once per run and sends a known deck and upgrade levels. Before
 * each test ann signs in with a pass, and her standing is read from the room's parallel UserIds
 * and Scores arrays.
 */
using System;
using System.Linq;
using Xunit;

public class LeagueServerTests
{
    private static readonly byte[] RivalDeck = { 3, 4, 1, 2, 3, 0 };
    private static bool rivalKnown;

    /// <summary>
    /// xUnit makes a new instance per test, so the static flag keeps the rival's setup to the first
    /// test constructed. The flag is set before the setup, so a failed setup is not retried.
    /// </summary>
    public LeagueServerTests()
    {
        TestGame.Start();
        if (!rivalKnown)
        {
            rivalKnown = true;
            TestGame.SignIn("rita", "Rita");
            SetDeck(new PVPUnit(CreatureTemplate.CreatureType.Medic, 4, 1, 2, 3, 0));
            // These levels are expected back as the rival's bus bytes in a user fight.
            BusManager.Instance.UpgradeLevels.AddRange(new byte[] { 5, 6 });
            Assert.Equal(RivalDeck, TestGame.GetStatus().Deck);
        }
        TestGame.SignInWithPass("ann", "Ann");
    }

    /// <summary>
    /// Replaces the local deck with one unit and flags it, so the next GetStatus sends it and
    /// clears NeedSendDeck.
    /// </summary>
    private static void SetDeck(PVPUnit unit)
    {
        PVPManager.Instance.PVPDeck.Clear();
        PVPManager.Instance.PVPDeck.Add(unit);
        PVPManager.Instance.NeedSendDeck = true;
    }

    private static int Wins(Room room)
    {
        // If ann is missing from the room, IndexOf gives -1 and the array access throws
        // IndexOutOfRangeException.
        return room.Scores[Array.IndexOf(room.UserIds, "ann")];
    }

    [Fact]
    public void GetStatusSendsTheDeckOnceAndGetsRoomAndStanding()
    {
        SetDeck(new PVPUnit(CreatureTemplate.CreatureType.Sniper, 1));
        var status = TestGame.GetStatus();
        Assert.Equal(0, status.Code);
        Assert.Equal(new byte[] { 4, 0, 0, 0, 0, 1 }, status.Deck);
        Assert.False(PVPManager.Instance.NeedSendDeck);
        Assert.Contains("Rita", status.Room.Nicks);
        Assert.Equal(Wins(status.Room), status.Data.Score);

        // With the flag already cleared, emptying the local deck sends nothing, so the reply still
        // carries the deck sent above.
        PVPManager.Instance.PVPDeck.Clear();
        Assert.Equal(new byte[] { 4, 0, 0, 0, 0, 1 }, TestGame.GetStatus().Deck);
    }

    [Fact]
    public void FightWithAUserGetsTheRivalsDeckAndBusAndAddsAWin()
    {
        Room room = null;
        byte[] deck = null;
        byte[] bus = null;
        PVPServer.Instance.BeginFightUser("rita", (r, d, b) => (room, deck, bus) = (r, d, b));
        TestGame.RunFramesUntil(() => room != null);
        Assert.Equal(RivalDeck, deck);
        Assert.Equal(new byte[] { 5, 6 }, bus);

        int wins = Wins(room);
        // Reset so the wait below ends on the EndFightUser reply rather than the earlier one.
        room = null;
        PVPServer.Instance.EndFightUser("rita", r => room = r);
        TestGame.RunFramesUntil(() => room != null);
        Assert.Equal(wins + 1, Wins(room));
    }

    [Fact]
    public void FightInTheRoomGetsTheOthersAndEndsWithStatus()
    {
        string[] userIds = null;
        byte[][] decks = null;
        int[] defeated = null;
        int instaPromoteWins = -1;
        PVPServer.Instance.BeginFightRoom((ids, nicks, d, buses, beaten, insta) => (userIds, decks, defeated, instaPromoteWins) = (ids, d, beaten, insta));
        TestGame.RunFramesUntil(() => userIds != null);
        Assert.Equal(RivalDeck, decks[Array.IndexOf(userIds, "rita")]);
        // This counts the others not yet beaten: with three others and one marked defeated, it is
        // 2.
        Assert.Equal(userIds.Length - defeated.Sum(), instaPromoteWins);

        Room room = null;
        int status = -1;
        PVPServer.Instance.EndFightRoom(new[] { "rita" }, (r, s) => (room, status) = (r, s));
        TestGame.RunFramesUntil(() => room != null);
        Assert.Equal(0, status);
    }

    [Fact]
    public void ServerDownGivesNullsAndMinusOne()
    {
        // Nothing is expected to listen on port 1, so the request fails. The host is restored
        // before asserting, so later requests reach the league server even if the assertion fails.
        Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", "http://127.0.0.1:1");
        var status = TestGame.GetStatus();
        Environment.SetEnvironmentVariable("UNITY_WEB_REQUEST_HOST", TestGame.LeagueHost);
        Assert.Equal((null, null, -1, null), status);
    }

    [Fact]
    public void GetStatusInFlightAnswersASecondAtOnceAndAnotherRepeatedCommandThrows()
    {
        bool first = false;
        int second = 0;
        PVPServer.Instance.GetStatus((r, d, code, s) => first = true);
        PVPServer.Instance.GetStatus((r, d, code, s) => second = code);
        // The second call is answered with -1 before any frame runs, while the first is still
        // pending.
        Assert.Equal(-1, second);
        TestGame.RunFramesUntil(() => first);

        bool began = false;
        PVPServer.Instance.BeginFightRoom((ids, nicks, decks, buses, defeated, insta) => began = true);
        Assert.Throws<Exception>(() => PVPServer.Instance.BeginFightRoom((ids, nicks, decks, buses, defeated, insta) => { }));
        TestGame.RunFramesUntil(() => began);
    }
}
