/*
 * Keeps the player's currency and heart count in PlayerPrefs and, when hearts change within
 * limits, schedules the hearts-refilled notification. Each call reads the stored values afresh, so
 * these keys are the state shared with other scripts.
 */
using UnityEngine;

public class playerManager : MonoBehaviour {

    TimerManager timerManagerScript;
    public bool isTrigger;

    public int maxLives = 5;
    /////////// keys ////////////
    public string newPlayer = "newPlayerKey";
    public string playerCurrency = "PlayerCurrency"; // value type key which contains Player Currency amount
    public string lastPlayedLevel = "lastPlayedLevel"; // key which contains the last played level

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    // Inspector toggle that logs the stored lives once and then resets itself.
    if(isTrigger){
        isTrigger=false;
        Debug.Log("player lives = "+PlayerPrefs.GetInt("PlayerLives"));
    }

    }//endUpdate

    public bool checkCurrency (int itemCost) {
        bool haveEnough = false;
        // check if there is enough Currency to purchase item
        if (PlayerPrefs.GetInt (playerCurrency) >= itemCost) {
            // return true to continue purchasing
            haveEnough = true;

        } else {
            // The absolute gap is the shortfall; e.g. 30 held against a cost of 50 logs Missing
            // 20.
            int diffCost = Mathf.Abs (PlayerPrefs.GetInt (playerCurrency) - itemCost);
            Debug.Log ("Missing " + diffCost + " gold");
        }

        return haveEnough;
    }

    public void modifyCurrency (int amount) {
        Debug.Log("modifyCurrency()");
        // The sum is stored with no lower bound, so callers that spend check checkCurrency first.
        int newCurrency = PlayerPrefs.GetInt ("PlayerCurrency") + amount;
        PlayerPrefs.SetInt ("PlayerCurrency", newCurrency);

    }

    public bool adjustPlayerHearts (int addHearts, bool overTheLimit) {
        Debug.Log("adjustPlayerHearts");
        bool triggered = false;

        int newLives = PlayerPrefs.GetInt ("PlayerLives") + addHearts;

        // overTheLimit skips both bounds checks and any notification scheduling.
        if (overTheLimit) {
            PlayerPrefs.SetInt ("PlayerLives", PlayerPrefs.GetInt ("PlayerLives") + addHearts);
        } else {
            // Only the bound in the direction of change is checked, so e.g. 4 lives plus 3 stores
            // 7; maxLives stops additions only once lives are already at or above it.
            if ((addHearts > 0 && !hasMaxLives()) || (addHearts < 0 && !hasMinLives())) {
                PlayerPrefs.SetInt ("PlayerLives", PlayerPrefs.GetInt ("PlayerLives") + addHearts);

                if (!hasMaxLives()) {
                    Debug.Log("+ hearts");
                    int lifeGap = maxLives - PlayerPrefs.GetInt("PlayerLives");
                    // Missing hearts times the regeneration rate, times 60; e.g. 2 missing at a
                    // rate of 30 gives 3600 seconds.
                    float seconds = (lifeGap * TimerManager.heartRegenRate) * 60;
                    Notifications.heartsRefilledNotificaiton(seconds);// DELAY
                } else {
                    Debug.Log("dont have to + hearts");
                    // Lives are already full, so the notification is scheduled for now.
                    Notifications.heartsRefilledNotificaiton(0);// DELAY
                }
                triggered = true;
            }
        }
        return triggered;

    }
    public bool hasMaxLives () {
        bool maxed = false;
        if (PlayerPrefs.GetInt ("PlayerLives") >= maxLives) {
            maxed = true;
        }
        return maxed;
    }
    public bool hasMinLives () {
        bool mind = false;
        if (PlayerPrefs.GetInt ("PlayerLives") == 0) {
            mind = true;
        }
        return mind;
    }

}
