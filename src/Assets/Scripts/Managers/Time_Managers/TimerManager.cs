using System;
using UnityEngine;

// Gives back one heart every heartRegenRate minutes of real time, also while the game was closed, up to maxLives.
public class TimerManager : MonoBehaviour {

    public static float heartRegenRate = 30f; // minutes per heart

    public bool enableTimeCountdown;

    //Keys
    private string heartRegenTargetDateTimeSaveKey = "heartRegenTargetDateTime";
    private string playerLivesKey = "PlayerLives";

    private playerManager playerManagerComponent;
    private DateTime targetTime;

    void Start () {
        playerManagerComponent = GetComponent<playerManager>();
    }

    void Update () {
        if (!enableTimeCountdown) {
            return;
        }
        // Lives already full: no timer
        if (playerManagerComponent.hasMaxLives()) {
            if (PlayerPrefs.HasKey(heartRegenTargetDateTimeSaveKey)) {
                PlayerPrefs.DeleteKey(heartRegenTargetDateTimeSaveKey);
            }
            return;
        }

        // A heart is missing: start the countdown for the next one
        if (!PlayerPrefs.HasKey(heartRegenTargetDateTimeSaveKey)) {
            setTargetTime(DateTime.Now.AddMinutes(heartRegenRate));
            Debug.Log("TimerManager: next heart at " + targetTime.ToString());
            return;
        }

        targetTime = DateTime.Parse(PlayerPrefs.GetString(heartRegenTargetDateTimeSaveKey));
        if (DateTime.Now < targetTime) {
            return;
        }

        // One heart for every full period that has passed (also while the game was closed)
        int heartsGiven = 0;
        while (DateTime.Now >= targetTime && PlayerPrefs.GetInt(playerLivesKey) < playerManagerComponent.maxLives) {
            playerManagerComponent.adjustPlayerHearts(1, false);
            heartsGiven++;
            targetTime = targetTime.AddMinutes(heartRegenRate);
        }
        Debug.Log("TimerManager: +" + heartsGiven + " heart(s), lives = " + PlayerPrefs.GetInt(playerLivesKey));

        if (playerManagerComponent.hasMaxLives()) {
            PlayerPrefs.DeleteKey(heartRegenTargetDateTimeSaveKey);
        } else {
            setTargetTime(targetTime);
        }

        updateMapHearts();
    }

    private void setTargetTime (DateTime time) {
        targetTime = time;
        PlayerPrefs.SetString(heartRegenTargetDateTimeSaveKey, targetTime.ToString());
    }

    // the map's heart icons show the new count
    private void updateMapHearts () {
        GameObject.Find("Map").GetComponent<mapUI>().updateHeartIcons();
    }
}
