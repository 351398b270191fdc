/*
 * Exercises PVPScheduler's league countdown and the save round trip through its shared singleton.
 * Each test gets a fresh instance, so notified counts one test's NeedShowNotificationChanged
 * events, and the constructor clears NeedShowNotification so every test starts from false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SaveGame;
using UnityEngine;
using Xunit;

public class LeagueTimerAndSaveTests
{
    private static readonly PVPScheduler Scheduler = PVPScheduler.Instance;
    private int notified;

    public LeagueTimerAndSaveTests()
    {
        TestGame.Start();
        Scheduler.NeedShowNotification = false;
    }

    private void OnNotified()
    {
        notified++;
    }

    [Fact]
    public void LeagueEndCountsDownOnNetworkDatesAndEndsOnce()
    {
        List<TimeSpan> timer = new List<TimeSpan>();
        int ended = 0;
        Action onEnded = () => ended++;
        Scheduler.TimerChanged += timer.Add;
        Scheduler.LeagueEnded += onEnded;
        Scheduler.NeedShowNotificationChanged += OnNotified;
        // With the end two seconds ahead, the forced date request is expected ten seconds before
        // it, which is already eight seconds past.
        DateTime end = DateTime.UtcNow.AddSeconds(2);
        Scheduler.LeagueEndsAt = end;
        Assert.Equal(end.AddSeconds(-10), ConfigAndDateLoader.Instance.DateWhenForceRequestDate);
        TestGame.RunFramesUntil(() => ended > 0, 6);
        // Frames keep running a further 1.5 seconds, so a second LeagueEnded or notification would
        // be counted.
        DateTime later = DateTime.UtcNow.AddSeconds(1.5);
        TestGame.RunFramesUntil(() => DateTime.UtcNow > later);
        // Handlers come off the shared scheduler before the assertions, so a failure leaves none
        // attached for later tests.
        Scheduler.TimerChanged -= timer.Add;
        Scheduler.LeagueEnded -= onEnded;
        Scheduler.NeedShowNotificationChanged -= OnNotified;

        Assert.True(timer[0] > TimeSpan.Zero);
        Assert.True(timer[timer.Count - 1] <= TimeSpan.Zero);
        Assert.Equal(1, ended);
        Assert.True(Scheduler.NeedShowNotification);
        Assert.Equal(1, notified);
    }

    [Fact]
    public void PauseSavesAndLoadRestoresServerAndLocalItemsSilently()
    {
        DateTime end = DateTime.UtcNow.AddDays(3);
        Scheduler.LeagueEndsAt = end;
        Scheduler.NeedShowNotification = true;
        PVPServerPasswordHandler.Instance.Password = "saved-pass";
        // EngineLoop sends OnApplicationPause(true) to every behaviour, and the test expects that
        // to save these three values.
        EngineLoop.Pause(true);

        Scheduler.LeagueEndsAt = DateTime.MinValue;
        Scheduler.NeedShowNotification = false;
        PVPServerPasswordHandler.Instance.Password = "other";
        Scheduler.NeedShowNotificationChanged += OnNotified;
        SaveManager.Instance.Load();
        Scheduler.NeedShowNotificationChanged -= OnNotified;

        Assert.Equal(end, Scheduler.LeagueEndsAt);
        Assert.True(Scheduler.NeedShowNotification);
        // Load must restore the notification flag without raising its change event.
        Assert.Equal(0, notified);
        Assert.Equal("saved-pass", PVPServerPasswordHandler.Instance.Password);
        Assert.DoesNotContain("saved-pass", File.ReadAllText(Path.Combine(Application.persistentDataPath, "server.json")));
        // Cleared so later tests do not start with a league end three days ahead.
        Scheduler.LeagueEndsAt = DateTime.MinValue;
    }
}
