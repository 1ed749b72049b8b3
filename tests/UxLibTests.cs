/*
 * Exercises the platform service layer against test helpers that stand in for the stores:
 * purchases, achievements, leaderboards, local notifications and text measurement. Most tests
 * reset the engine and advance it with Engine.Frame so that deferred callbacks and synchronization
 * have run before the asserts.
 */
using System;
using System.Collections.Generic;
using com.uxlib.gamecenter.googleplay;
using com.uxlib.iap.googleplay;
using com.uxlib.notifications;
using UnityEngine;
using uxLib;
using uxLib.GameCenter;
using uxLib.InAppPurchases;
using Xunit;

public class UxLibTests
{
    /// <summary>
    /// Starts the store SDK and buys the money product with a fresh engine. Each step gets one
    /// frame to finish, and the returned value stays null if the callback has not run by then.
    /// </summary>
    static IapEventArgs BuyMoney()
    {
        Engine.Reset();
        var iap = uxIapManager.Instance;
        iap.AddVerifier(new uxIapLocalVerifier());
        iap.StartSdk();
        Engine.Frame();

        IapEventArgs result = null;
        iap.PurchaseProduct(uxAssembly.Instance.IAP_Money, (sender, args) => result = args);
        Engine.Frame();
        return result;
    }

    [Fact]
    public void PurchaseReachesTheCallerNotPaid()
    {
        Assert.False(uxAssembly.Instance.CheatMode);

        var result = BuyMoney();

        // With cheat mode off and no paid answer queued, the purchase is expected to come back
        // Cancelled.
        Assert.False(result.IsSucceeded);
        Assert.Equal(IapResultCodes.Cancelled, result.ResultCode);
    }

    [Fact]
    public void PaidAnswerSetByTheTestReachesTheCallerPaid()
    {
        // The paid answer is queued before BuyMoney resets the engine; the test expects it to
        // outlast that reset and to be used up by exactly one purchase, so the second buy fails.
        IapHelper.PayNextPurchase();
        var paid = BuyMoney();
        var next = BuyMoney();

        Assert.True(paid.IsSucceeded);
        Assert.Same(uxAssembly.Instance.IAP_Money, paid.FindProduct(uxAssembly.Instance.IAP_Money.Id));
        Assert.False(next.IsSucceeded);
    }

    [Fact]
    public void AchievementProgressRaisesChangedAndCompletesAtItsGoal()
    {
        Engine.Reset();
        var achievement = new uxAchievement("TEST_ACHIEVEMENT");
        // Starts at 0.5, so setting 0.5 again must not raise a change.
        achievement.Initialize(0.5f);
        uxGameCenter.Instance.Achievements.Add(achievement);
        var changes = new List<float>();
        uxGameCenter.Instance.AchievementChanged += a => changes.Add(a.Progress);

        achievement.Progress = 0.5f;
        achievement.Progress = 0.75f;
        Assert.False(achievement.Completed);
        achievement.Progress = 1.5f;
        // 1.5 is expected to be clamped to 1 and to complete the achievement; setting 0 afterwards
        // raises nothing and keeps it completed, which leaves the changes at 0.75 and 1.
        achievement.Progress = 0f;

        Assert.True(achievement.Completed);
        Assert.Equal(new[] { 0.75f, 1f }, changes);
        Assert.Same(achievement, uxGameCenter.Instance.Achievements.Find("TEST_ACHIEVEMENT"));
    }

    [Fact]
    public void LeaderboardScoreIsKept()
    {
        Engine.Reset();
        var gameCenter = uxGameCenter.Instance;
        gameCenter.Leaderboards.Add(new uxLeaderboard("TEST_LEADERBOARD"));
        gameCenter.StartSdk();

        gameCenter.Leaderboards.SetScore("TEST_LEADERBOARD", 12);
        // The lower score 7 must not replace 12, which the helper is expected to hold after
        // syncing.
        gameCenter.Leaderboards.SetScore("TEST_LEADERBOARD", 7);
        gameCenter.Synchronize();
        // Synchronizing stays in progress until the next frame runs.
        Assert.True(gameCenter.SynchronizationInProgress);
        Engine.Frame();

        Assert.False(gameCenter.SynchronizationInProgress);
        Assert.Equal(12, GameCenterHelper.Scores["TEST_LEADERBOARD"]);
    }

    [Fact]
    public void ScheduledNotificationIsListedAndClearRemovesIt()
    {
        Engine.Reset();
        var notifications = LocalNotifications.Instance;
        notifications.Init();
        // Clearing first empties the shared singleton of anything scheduled by earlier tests.
        notifications.Clear();

        notifications.ScheduleNotification("Notify.Quest", "A quest", 1, new DateTime(2030, 1, 1, 20, 0, 0, DateTimeKind.Utc));
        // Same key as the first one, so it replaces it: only the later time and text are listed.
        notifications.ScheduleNotification("Notify.Quest", "A new quest", 1, new DateTime(2030, 1, 1, 21, 0, 0, DateTimeKind.Utc));
        Assert.Equal(new[] { "Notify.Quest at 2030-01-01 21:00:00Z, badge 1: A new quest" }, LocalNotificationsHelper.Scheduled);

        notifications.Clear();
        Assert.Empty(LocalNotificationsHelper.Scheduled);
    }

    [Fact]
    public void TextLabelWrapsAtMaxWidthAndMeasuresItsGlyphs()
    {
        Engine.Reset();
        var label = new GameObject("Label").AddComponent<TextLabel>();
        label.Font = Resources.Load<Font>("Fonts/MyriadPro");
        label.FontSize = 10;
        label.SpacingY = 5;
        label.Text = "ab cd";

        // One line of five characters is 25 wide and one font size high.
        Assert.Equal(new Vector3(25f, 10f, 0f), label.Size);
        label.MaxWidth = 20;
        Assert.Equal(new Vector3(10f, 25f, 0f), label.Size);
    }
}
