// Stand-in for the ads service: AdManager, the game's wrapper around a mobile ads SDK (rewarded videos
// and interstitials), a component on "Managers". This is a plain stand-in: no ad ever fills, so no
// reward callback ever runs and nothing is credited.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    // set by mapSceneGiftPopup.triggerVideo; a filled extra-draw video would call its triggerFreeGiftPopup()
    public mapSceneGiftPopup mapsceneGiftPopupScript;

    // ScriptManager in the level: a filled video would report back to these
    public void applyProperties(popupMenu popupMenuComponent, playerManager playerManagerComponent) { }

    // RefillHeartPopup: true only when a rewarded video was shown (and the heart granted)
    public bool heartsRewardAd()
    {
        Debug.Log("AdManager: no rewarded ad available (free heart)");
        return false;
    }

    // mapSceneGiftPopup: rewarded video for an extra draw
    public void extraDrawChanceAd()
    {
        Debug.Log("AdManager: no rewarded ad available (extra draw)");
    }

    // popupMenu: rewarded video for extra eggs
    public void extraLivesAd()
    {
        Debug.Log("AdManager: no rewarded ad available (extra lives)");
    }

    // popupMenu: rewarded video for a free retry
    public void freeRetryLevelAd()
    {
        Debug.Log("AdManager: no rewarded ad available (free retry)");
    }

    // loadScreen: interstitial between scenes
    public void switchSceneAd()
    {
        Debug.Log("AdManager: no interstitial ad available");
    }
}
