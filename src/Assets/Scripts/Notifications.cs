using System;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_IOS
using UnityEngine.iOS;
using NotificationServices = UnityEngine.iOS.NotificationServices;
using NotificationType = UnityEngine.iOS.NotificationType;
using UnityEngine.Apple.ReplayKit;
#endif

public class Notifications : MonoBehaviour {

    private static string stringMessage;

    // Messages (Loads from String Table)
    private static string heartsRefilledMessage = "your_hearts_have_been_refilled";
    private static string remindToPlayMessage = "where_are_you";
    private static string freeGiftMessage = "you_have_a_free_gift";
    private static string dailyGiftMessage = "Pong Pong Eggs have brought you a gift";

    private float remindToPlayDelay = 82800f; // 23 hrs

    // Use this for initialization
    private void Start () {
    }// end Start


    // iOS 10
    private void RegisterForNotifications () {
#if UNITY_IOS
        NotificationServices.RegisterForNotifications(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
#endif
    }

    // Two types of notifications
    // a. Reminder notification (e.g. come back to play)
    // b. Timed notifications (e.g. hearts refilled)
    // =====================
    // Notificaiton: Hearts refilled
    // =====================
    public static void heartsRefilledNotificaiton (float seconds) {

        DateTime time = System.DateTime.Now.AddSeconds(seconds);

        // Platform specific ios notification.
#if UNITY_IOS
        ScheduleNotificationForiOSWithMessage("kChannel_HeartRefills", heartsRefilledMessage, time);
#endif
    }

    // =====================
    // Notificaiton: Come back to play
    // =====================
    private void remindToPlayNotification (float seconds) {

        Debug.Log("remindToPlayNotification. seconds = " + seconds);

        DateTime time = System.DateTime.Now.AddSeconds(seconds);

#if UNITY_IOS
        ScheduleNotificationForiOSWithMessage("kChannel_RemindToPlay", remindToPlayMessage, time);
#endif
    }

    // ==========================================
    // Notification: You have a free gift
    // ==========================================
    public static void freeGiftNotification (float seconds) {

        stringMessage = freeGiftMessage;
        DateTime time = System.DateTime.Now.AddSeconds(seconds);

        // Platform specific ios notification.
#if UNITY_IOS
        ScheduleNotificationForiOSWithMessage("kChannel_GiftNotifi", stringMessage, time);

#else
        LocalNotificationManager.Instance.canShowNotification("kChannel_GiftNotifi");
        if (LocalNotificationManager.Instance.canShowNotification("kChannel_GiftNotifi")) {

            string message = LocaleHelper.Instance.GetLocalizedValue(stringMessage); // localized text

            if (!LocalNotificationManager.Instance.IsScheduled("kChannel_GiftNotifi")) {

                // schedules the notification of this channel at the given time
                LocalNotificationManager.Instance.NotificationEvent("kChannel_GiftNotifi", time);

                LocalNotificationManager.Instance.SetNotification("kChannel_GiftNotifi");
            }

        }
#endif
    }

    // ==========================================
    // Notification: You have a "daily" gift
    // ==========================================
    public static void dailyGiftNotification (float seconds) {

        DateTime time = System.DateTime.Now.AddSeconds(seconds);

        // Platform specific ios notification.
#if UNITY_IOS
        Debug.Log("kChannel_GiftNotifi = " + dailyGiftMessage);
#endif
    }

    // =====================
    // Mark: - iOS 10
    // =====================
#if UNITY_IOS
    private static void ScheduleNotificationForiOSWithMessage (string noticeID, string text, DateTime fireDate) {
        //init dictionary for iOs
        Dictionary<string,string> customTripInfo = new Dictionary<string,string>();
        customTripInfo.Add("object", "title is pong pong eggs!");

        //init LocalNotificationIos iOS 10
        LocalNotificationIos n = new LocalNotificationIos();

        //  iOS local notification
        n.fireDate = fireDate;
        n.alertBody = LocaleHelper.Instance.GetLocalizedValue(text); // localized text
        n.userInfo = customTripInfo;

        n.repeatInterval = 0; // fires once

        // Schedule notification with notice id
        NotificationServices.ScheduleLocalNotification(n, noticeID);
    }


#endif // End UNITY_IOS
}
