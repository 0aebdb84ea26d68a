using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Shows a collected reward on the map: the reward's icon with "+amount" scales up,
// stays for a moment, then hides again.
// Called by mapSceneDailyGiftPopup.getReward ("Heart", "Coin", "Basket") and by
// mapSceneAchievementPopup.triggerRewardButton (the achievement's rewardtype, "Coin" or "Heart").
public class mapSceneRewardAnimation : MonoBehaviour {

    public GameObject rewardDisplay;     // the object that is shown and scaled (icon + amount text)
    public Image rewardIcon;
    public Text rewardAmountText;

    public Sprite heartSprite;
    public Sprite coinSprite;
    public Sprite basketSprite;

    public float startScale = 0.2f;
    public float fullScale = 1f;
    public float scaleUpTime = 0.35f;
    public float showTime = 1.2f;

    // each call gets a number; an older animation stops as soon as a newer one starts
    private int animationNumber;

    public void playScaleUpAnimation(string rewardType, int amount) {
        Debug.Log("mapSceneRewardAnimation: " + rewardType + " +" + amount);

        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }

        GameObject display = targetDisplay();

        if (rewardIcon != null) {
            Sprite icon = rewardSprite(rewardType);
            if (icon != null) {
                rewardIcon.sprite = icon;
                rewardIcon.SetNativeSize();
                rewardIcon.enabled = true;
            } else {
                Debug.Log("mapSceneRewardAnimation - playScaleUpAnimation: no icon for " + rewardType);
                rewardIcon.enabled = false;
            }
        }

        if (rewardAmountText != null) {
            rewardAmountText.text = "+" + amount.ToString();
        }

        display.transform.localScale = new Vector3(startScale, startScale, 1f);
        display.SetActive(true);

        animationNumber++;
        StartCoroutine(scaleUp(display, animationNumber));
    }

    private GameObject targetDisplay() {
        if (rewardDisplay != null) {
            return rewardDisplay;
        }
        return gameObject;
    }

    private Sprite rewardSprite(string rewardType) {
        switch (rewardType) {
            case "Heart":
                return heartSprite;
            case "Coin":
                return coinSprite;
            case "Basket":
                return basketSprite;
            default:
                return null;
        }
    }

    private IEnumerator scaleUp(GameObject display, int number) {
        Vector3 from = new Vector3(startScale, startScale, 1f);
        Vector3 to = new Vector3(fullScale, fullScale, 1f);
        float elapsed = 0f;

        while (elapsed < scaleUpTime) {
            if (number != animationNumber) {
                yield break;
            }
            elapsed += Time.deltaTime;
            float t = scaleUpTime > 0f ? Mathf.Clamp01(elapsed / scaleUpTime) : 1f;
            display.transform.localScale = Vector3.Lerp(from, to, t);
            yield return null;
        }

        display.transform.localScale = to;

        yield return new WaitForSeconds(showTime);

        if (number == animationNumber) {
            display.SetActive(false);
        }
    }
}
