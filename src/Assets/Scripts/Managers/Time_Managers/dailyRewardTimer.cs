/*
 * Runs a 24-hour countdown that decides when the daily reward can be collected, and keeps its
 * state in PlayerPrefs: the target time as a string, the current reward day and an availability
 * flag. The checkRewardAvailability flag picks what Update does each frame. While it is off,
 * setFutureTimer keeps moving the target to 24 hours from now. While it is on, the target stays
 * fixed and Update waits for it. When the target is reached, the reward is flagged available, that
 * day's LoginDay key is set, the day advances and an assigned popup is refreshed.
 */
using System;
using UnityEngine;

/// <summary>
/// This script handles the countdown toward 24 hours before the reward is made available for collection.
/// </summary>
public class dailyRewardTimer : MonoBehaviour {

    //Date and Time
    public DateTime dailyRewardTargetTime;

    //Keys
    private string dailyRewardTargetDateTimeSaveKey = "dailyRewardTargetDateTime";
    private string dailyRewardDayKey = "dailyRewardDay";
    private string dailyRewardAvailabilityKey = "dailyRewardAvailability";

    //Timer
    public bool checkRewardAvailability;
    private DateTime starterTime;
    private DateTime currentTime;
    private DateTime targetTime;
    /// <summary>
    /// 24 * 60 * 60 = 86400 seconds, the gap between setting the target and the reward becoming
    /// available.
    /// </summary>
    private float countdownSeconds = 24 * 60 * 60;
    public string targetTimeString;
    public string timeString;
    public int timeVariance;

    // Miscellaneous
    public mapSceneDailyGiftPopup dailyGiftPopupComponent;
    public bool triggerTime;


    TimeSpan span;
    // Use this for initialization
    void Start()
    {

        // First launch only: the reward starts available on day 1, with the countdown off.
        if (!PlayerPrefs.HasKey(dailyRewardDayKey))
        {
            PlayerPrefs.SetInt(dailyRewardDayKey, 1);
            PlayerPrefs.SetInt(dailyRewardAvailabilityKey, 1);
            triggerCountdown(false);
        }

        // Reteive saved target time from player prefs
        if (PlayerPrefs.HasKey(dailyRewardTargetDateTimeSaveKey))
        {
            // The string was written by DateTime.ToString in setFutureTimer, so it is parsed back
            // with the same current-culture formats.
            targetTime = DateTime.Parse(PlayerPrefs.GetString(dailyRewardTargetDateTimeSaveKey)); // Parse to turn string datetype into a DateTime Type
            // The saved countdown resumes only while the reward is still unavailable; otherwise
            // the flag stays off and Update moves the target again.
            if (PlayerPrefs.GetInt(dailyRewardAvailabilityKey) == 0)
            {
                triggerCountdown(true);
            }
        }

        starterTime = System.DateTime.Now;
    }

    // Update is called once per frame
    void Update()
    {
        currentTime = System.DateTime.Now;
        if (checkRewardAvailability)
        {
            if (hasReachedTargetTime())
            {
                Debug.Log("reached target time");
                // With the countdown off, the following frames go through setFutureTimer again.
                triggerCountdown(false);

                // Trigger reward available status
                PlayerPrefs.SetInt(dailyRewardAvailabilityKey, 1);
                // Uses the day number before the increment below, e.g. on day 3 it sets LoginDay3
                // and then moves the day to 4.
                string loginDayKey = "LoginDay" + PlayerPrefs.GetInt(dailyRewardDayKey).ToString();
                PlayerPrefs.SetInt(loginDayKey, 1);

                // Increment day
                int nextRewardDay = PlayerPrefs.GetInt(dailyRewardDayKey) + 1;
                PlayerPrefs.SetInt(dailyRewardDayKey, nextRewardDay);

                // The popup is present only when the map scene has handed it over; without it,
                // only PlayerPrefs change.
                if (dailyGiftPopupComponent != null)
                {
                    Debug.Log("update content");
                    dailyGiftPopupComponent.updateContents();
                    dailyGiftPopupComponent.modifyRewardButton(true);
                    dailyGiftPopupComponent.triggerNotificationBtnAnime(true);
                }

                Debug.Log("daily reward is now available for collection");
            }
        }
        else
        {
            setFutureTimer();
        }

        targetTimeString = targetTime.ToString();
    }

    // Check if target time has been reached
    private bool hasReachedTargetTime()
    {
        span = targetTime.Subtract(DateTime.Now);

        // Counts whole seconds, dropping milliseconds, so 0.6 s left already counts as reached.
        // Example: 1 h 2 min 5 s gives 3600 + 120 + 5 = 3725 and timeString 00:01:02:05.
        timeVariance = ((span.Days * 24 * 60 * 60) + (span.Hours * 60 * 60) + (span.Minutes * 60) + (span.Seconds));

        if (timeVariance <= 0)
        {
            timeString = string.Empty;
            return true;
        }

        timeString = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", span.Days, span.Hours, span.Minutes, span.Seconds);

        return false;
    }

    // Trigger Countdown
    public void triggerCountdown(bool triggerOn)
    {
        if (triggerOn)
        {
            checkRewardAvailability = true;
        } else
        {
            checkRewardAvailability = false;
        }
    }

    private void setFutureTimer()
    {
        // Each call also schedules a new notification and overwrites the saved target.
        targetTime = DateTime.Now.AddSeconds(countdownSeconds);
        Notifications.dailyGiftNotification(countdownSeconds);
        PlayerPrefs.SetString(dailyRewardTargetDateTimeSaveKey, targetTime.ToString());
    }
}
