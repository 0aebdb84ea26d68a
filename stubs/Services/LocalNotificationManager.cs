// Stand-in for the local notification service: LocalNotificationManager, the Android local-notification
// plugin that Notifications.freeGiftNotification uses when UNITY_IOS is not defined. This is a plain
// stand-in: scheduled notifications are kept in memory (channel -> fire time) for the device (its save folder)
// and printed with Debug.Log; nothing is posted to a device.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationManager
{
    private static LocalNotificationManager instance;
    private string device;   // the save folder: a new one is a new device, with nothing scheduled

    public static LocalNotificationManager Instance
    {
        get
        {
            if (instance == null || instance.device != Application.persistentDataPath)
            {
                instance = new LocalNotificationManager { device = Application.persistentDataPath };
            }
            return instance;
        }
    }

    private readonly Dictionary<string, DateTime> scheduled = new Dictionary<string, DateTime>();

    // notifications are allowed on every channel
    public bool canShowNotification(string channel)
    {
        return true;
    }

    // a notification whose time has passed has fired and is no longer scheduled
    public bool IsScheduled(string channel)
    {
        DateTime time;
        if (!scheduled.TryGetValue(channel, out time))
        {
            return false;
        }
        if (time <= DateTime.Now)
        {
            scheduled.Remove(channel);
            return false;
        }
        return true;
    }

    // schedules the notification of this channel at the given time
    public void NotificationEvent(string channel, DateTime time)
    {
        scheduled[channel] = time;
    }

    // hands the channel's scheduled notification to the device (here: prints it)
    public void SetNotification(string channel)
    {
        DateTime time;
        if (scheduled.TryGetValue(channel, out time))
        {
            Debug.Log("LocalNotificationManager: notification " + channel + " set for " + time.ToString());
        }
        else
        {
            Debug.Log("LocalNotificationManager: no notification scheduled on " + channel);
        }
    }
}
