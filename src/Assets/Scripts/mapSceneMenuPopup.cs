/*
 * Settings popup for music, sound effects and vibration, each stored in PlayerPrefs as 1 or 0. In
 * every on/off pair of buttons, only the one matching the stored value is shown. enablePopup(true)
 * refreshes all three pairs from PlayerPrefs. Each button handler plays the close sound, flips its
 * value, saves it, passes it to the music or SFX controller where there is one, and redraws its
 * pair.
 */
using UnityEngine;

// The map's settings menu: music, SFX and vibration on/off.
public class mapSceneMenuPopup : MonoBehaviour {

    [UnityEngine.Header("Sound Options")]
    public GameObject musicOnButton;
    public GameObject musicOffButton;
    public GameObject sfxOnButton;
    public GameObject sfxOffButton;
    public GameObject vibrationOnButton;
    public GameObject vibrationOffButton;

    public MusicController musicScript;
    public sfxController sfxScript;

    public void enablePopup(bool triggerOn) {
        if (triggerOn) {
            showToggle(musicOnButton, musicOffButton, isOn("Music"));
            showToggle(sfxOnButton, sfxOffButton, isOn("SFX"));
            // Unlike music and SFX, vibration counts as off when its key is missing, because
            // GetInt gives 0 then.
            showToggle(vibrationOnButton, vibrationOffButton, PlayerPrefs.GetInt("Vibration") == 1);
        }
    }

    public void musicButton() {
        sfxScript.playSound("MenuClose", false);
        bool on = !isOn("Music");
        PlayerPrefs.SetInt("Music", on ? 1 : 0);
        Debug.Log("trigger music " + PlayerPrefs.GetInt("Music"));
        musicScript.triggerMapMusic(on);
        showToggle(musicOnButton, musicOffButton, on);
    }

    public void sfxButton() {
        // The click plays before sfxOn changes, so turning SFX off is still heard and turning it
        // on is silent.
        sfxScript.playSound("MenuClose", false);
        bool on = !isOn("SFX");
        PlayerPrefs.SetInt("SFX", on ? 1 : 0);
        Debug.Log("trigger sfx " + PlayerPrefs.GetInt("SFX"));
        sfxScript.sfxOn = on;
        showToggle(sfxOnButton, sfxOffButton, on);
    }

    public void vibrationButton() {
        sfxScript.playSound("MenuClose", false);
        bool on = PlayerPrefs.GetInt("Vibration") != 1;
        PlayerPrefs.SetInt("Vibration", on ? 1 : 0);
        Debug.Log("trigger vibration " + PlayerPrefs.GetInt("Vibration"));
        showToggle(vibrationOnButton, vibrationOffButton, on);
    }

    // music and sound effects are on until the player turns them off
    private bool isOn(string key) {
        return !PlayerPrefs.HasKey(key) || PlayerPrefs.GetInt(key) == 1;
    }

    private void showToggle(GameObject onButton, GameObject offButton, bool on) {
        onButton.SetActive(on);
        offButton.SetActive(!on);
    }
}
