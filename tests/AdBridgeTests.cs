/*
 * Checks the ad component's callbacks by calling it directly and running engine frames until the
 * expected calls arrive. One GalriTraUtils serves the whole run through a static field, and each
 * test reassigns only the callback fields it watches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using ZALDATO;

public class AdBridgeTests
{
    private static GalriTraUtils ads;

    /// <summary>
    /// This runs before every test, but only the first creates the component and runs frames until
    /// isVideoLoaded turns true.
    /// </summary>
    public AdBridgeTests()
    {
        TestGame.Start();
        if (ads == null)
        {
            ads = new GameObject("GalriTraUtils").AddComponent<GalriTraUtils>();
            TestGame.RunFramesUntil(() => ads.isVideoLoaded);
        }
    }

    [Fact]
    public void RewardedVideoReachesTheZoneAndPlainCallbacks()
    {
        List<string> calls = new List<string>();
        ads.acZoneVideoRewarded = z => calls.Add("rewarded " + z);
        ads.acZoneVideoFinish = z => calls.Add("finish " + z);
        ads.acZoneVideoClosed = z => calls.Add("closed " + z);
        ads.acVideoRewarded = () => calls.Add("rewarded");
        ads.acVideoClosed = () => calls.Add("closed");
        ads.ShowRewarded(AdManager.Zone.Revive);
        TestGame.RunFramesUntil(() => calls.Count == 5);
        // Rewards come before finish, and each zone callback comes before its plain one.
        Assert.Equal(new[] { "rewarded Revive", "rewarded", "finish Revive", "closed Revive", "closed" }, calls);
    }

    [Fact]
    public void FailedLoadClearsTheRewardSoFinishDoesNotFire()
    {
        bool finished = false;
        ads.acZoneVideoFinish = z => finished = true;
        // The handlers are called directly with no frames run. A reward followed by a failed load
        // must leave no pending reward for the close to finish.
        ads.OnVideoRewarded();
        ads.OnFailedToLoad();
        ads.OnVideoClosed();
        Assert.False(finished);
    }

    [Fact]
    public void SecondInstanceDestroysItself()
    {
        GalriTraUtils second = new GameObject("GalriTraUtils").AddComponent<GalriTraUtils>();
        // The stub's == treats a destroyed object as null, so this passes only if the second
        // instance destroyed itself, and the static reference must still be the first.
        Assert.True(second == null);
        Assert.Same(ads, GalriTraUtils.THIS);
    }

    [Fact]
    public void InterstitialCallbacksFollowTheShow()
    {
        List<string> calls = new List<string>();
        ads.acIntersClosed = () => calls.Add("closed");
        ads.acIntersLoaded = () => calls.Add("loaded");
        ads.ShowAdsInterstitial();
        TestGame.RunFramesUntil(() => calls.Count == 2);
        Assert.Equal(new[] { "closed", "loaded" }, calls);
    }

    [Fact]
    public void BannerMadeAtStartIsShownAndToastShowsItsText()
    {
        // Console output is captured and then restored before the assertions, so a failing
        // assertion still leaves the console as it was.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        ads.ShowBanner();
        ads.showToastOnUiThread("Reward doubled");
        Console.SetOut(console);
        Assert.Contains("banner shown", output.ToString());
        Assert.Contains("Toast: Reward doubled", output.ToString());
    }
}
