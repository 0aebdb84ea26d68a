using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Opening the free gift schedules a "free gift" notification for when the next gift is due (Android:
// LocalNotificationManager, once per channel while one is pending).
public class NotificationTests : TestBase
{
    const string GiftChannel = "kChannel_GiftNotifi";

    [Fact]
    public void OpeningTheFreeGiftSchedulesOneNotificationForTheNextGift()
    {
        SavedGame.ReturningPlayer(3, 0, 3);
        PlayerPrefs.SetInt("FreeGiftAvailable", 1);
        PlayerPrefs.SetInt("FreeGiftTimeCycle", 2);   // 60 minutes
        StartIn("02_Map");
        Do("wait 1");
        // Nothing is scheduled before the gift is opened.
        Assert.False(LocalNotificationManager.Instance.IsScheduled(GiftChannel));

        Do("click GiftBoxBtn");
        Do("wait 1");
        Do("click GiftOpen");
        Assert.True(LocalNotificationManager.Instance.IsScheduled(GiftChannel));
        var set = logs.Where(l => l.StartsWith("LocalNotificationManager: notification " + GiftChannel + " set for ")).ToList();
        Assert.Single(set);
        // The due time follows " set for " (9 characters) in the log line and is parsed as local
        // time.
        var at = DateTime.Parse(set[0].Substring(set[0].IndexOf(" set for ") + 9));
        // The 59–60 range allows for the seconds between scheduling and this check.
        Assert.InRange((at - DateTime.Now).TotalMinutes, 59, 60);

        // the next gift opened while that one is pending schedules no second one
        Do("wait 3");
        Do("click GiftClose");
        Do("wait 1");
        // Makes the next gift available now rather than after the 60-minute cycle.
        PlayerPrefs.SetInt("FreeGiftAvailable", 1);
        Do("click GiftBoxBtn");
        Do("wait 1");
        Do("click GiftOpen");
        // Both openings are logged, but there is only one scheduling, because the first is still
        // pending.
        Assert.Equal(2, logs.Count(l => l == "player opened free gift manually"));
        Assert.Single(logs, l => l.StartsWith("LocalNotificationManager: notification "));
        NoScriptErrors();
    }
}
