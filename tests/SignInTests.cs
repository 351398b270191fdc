/*
 * Tests how PVPServerPasswordHandler signs commands and how sign-in changes the pass, with ann
 * signed in before each test. Handled sends a body with placeholder Auth to HandleCommand, using
 * Assert.True as the callback so the command must be accepted. It returns the body so the test can
 * read the Auth written into it.
 */
using System;
using Leaderboards;
using Newtonsoft.Json.Linq;
using Xunit;

public class SignInTests
{
    private static readonly PVPServerPasswordHandler Handler = PVPServerPasswordHandler.Instance;

    public SignInTests()
    {
        TestGame.Start();
        TestGame.SignIn("ann", "Ann");
    }

    private static JObject Handled(string cmd)
    {
        JObject body = new JObject(new JProperty("Cmd", cmd), new JProperty("Auth", "forged"));
        Handler.HandleCommand(body, Assert.True);
        return body;
    }

    [Fact]
    public void FirstGetStatusSignsInByPlayGamesAndLaterCommandsCarryThePass()
    {
        // An empty pass makes GetStatus sign in by Play Games proof. The server then issues a
        // pass, which later commands carry.
        Handler.Password = string.Empty;
        Assert.Equal(0, TestGame.GetStatus().Code);
        Assert.NotEmpty(Handler.Password);
        Assert.Equal(Handler.Password, (string)Handled("BeginFightRoom")["Auth"]["Pass"]);
    }

    [Fact]
    public void EndCommandsCarryThePassOfTheirBegin()
    {
        // An End command carries the pass its Begin used, even after the pass changed, while other
        // commands use the current one.
        Handler.Password = "first";
        Handled("BeginFightUser");
        Handler.Password = "second";
        Assert.Equal("first", (string)Handled("EndFightUser")["Auth"]["Pass"]);
        Assert.Equal("second", (string)Handled("GetStatus")["Auth"]["Pass"]);
    }

    [Fact]
    public void WithoutPassOtherCommandsAndEmptyNicksAreRefusedUnsent()
    {
        Handler.Password = string.Empty;
        int status = 0;
        PVPServer.Instance.EndFightRoom(new[] { "rita" }, (room, code) => status = code);
        // Answered before any frame ran, so no request went out.
        Assert.Equal(-1, status);

        // With a null nick, even GetStatus, which can sign in by proof, is answered with -1 at
        // once.
        TestGame.SignIn("ann", null);
        status = 0;
        PVPServer.Instance.GetStatus((room, deck, code, data) => status = code);
        Assert.Equal(-1, status);
    }

    [Fact]
    public void GameCenterSignsInOnIPhone()
    {
        // The variable is cleared right after the sign-in, so only this sign-in sees the iPhone
        // platform.
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        TestGame.SignIn("gina", "Gina");
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Assert.IsType<GameCenter>(LeaderboardService.Instance.Leaderboard);
        var status = TestGame.GetStatus();
        Assert.Equal(0, status.Code);
        Assert.Contains("Gina", status.Room.Nicks);
        Assert.NotEmpty(Handler.Password);
    }

    [Fact]
    public void AnotherPlayersSignInDropsThePassAndTheSamePlayersKeepsIt()
    {
        Handler.Password = "kept";
        TestGame.SignIn("ann", "Ann");
        Assert.Equal("kept", Handler.Password);
        TestGame.SignIn("bob", "Bob");
        Assert.Equal(string.Empty, Handler.Password);
    }

    [Fact]
    public void InFlightRequestIsAbortedOnSignIn()
    {
        TestGame.SignInWithPass("ann", "Ann");
        (Room, int)? status = null;
        PVPServer.Instance.GetStatus((room, deck, code, data) => status = (room, code));
        // Signing in again while the GetStatus is pending is expected to abort it, giving a null
        // room and -1.
        TestGame.SignIn("ann", "Ann");
        TestGame.RunFramesUntil(() => status != null);
        Assert.Equal((null, -1), status);
    }
}
