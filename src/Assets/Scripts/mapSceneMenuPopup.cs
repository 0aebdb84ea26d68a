using UnityEngine;
using UnityEngine.UI;

// The map's settings menu (menuCanvas). mapButtons.menuButton opens and closes the canvas and calls
// enablePopup(true/false); the music, SFX and vibration buttons toggle PlayerPrefs "Music", "SFX" and
// "Vibration" (1 on, 0 off), the keys MusicController, sfxController, cannonShoot, collectorScript and
// powerUpObj read, and apply music and SFX at once the way menuManager does in the level.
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
    public mapUI mapUIScript;

    private bool popupEnabled;

    public void enablePopup(bool triggerOn) {
        popupEnabled = triggerOn;
        findScripts();

        if (triggerOn) {
            updateMusicButton();
            updateSfxButton();
            updateVibrationButton();
        }

        // the buttons only answer while the menu is open (not while it slides out)
        setButtonsInteractable(triggerOn);
    }

    // music button (on or off image)
    public void musicButton() {
        if (!popupEnabled) {
            return;
        }
        playSound();

        int music = musicIsOn() ? 0 : 1;
        PlayerPrefs.SetInt("Music", music);
        Debug.Log("trigger music " + PlayerPrefs.GetInt("Music"));

        if (musicScript != null) {
            musicScript.triggerMapMusic(music == 1);
        }
        updateMusicButton();
    }

    // sfx button (on or off image)
    public void sfxButton() {
        if (!popupEnabled) {
            return;
        }
        // the click is heard before the sound goes off, as in menuManager
        playSound();

        int sfx = sfxIsOn() ? 0 : 1;
        PlayerPrefs.SetInt("SFX", sfx);
        Debug.Log("trigger sfx " + PlayerPrefs.GetInt("SFX"));

        if (sfxScript != null) {
            sfxScript.sfxOn = (sfx == 1);
        }
        updateSfxButton();
    }

    // vibration button (on or off image)
    public void vibrationButton() {
        if (!popupEnabled) {
            return;
        }
        playSound();

        int vibration = vibrationIsOn() ? 0 : 1;
        PlayerPrefs.SetInt("Vibration", vibration);
        Debug.Log("trigger vibration " + PlayerPrefs.GetInt("Vibration"));

        updateVibrationButton();
    }

    // MusicController plays the map music while "Music" is missing or 1
    private bool musicIsOn() {
        return !PlayerPrefs.HasKey("Music") || PlayerPrefs.GetInt("Music") == 1;
    }

    // sound effects are on unless "SFX" is 0
    private bool sfxIsOn() {
        return !PlayerPrefs.HasKey("SFX") || PlayerPrefs.GetInt("SFX") == 1;
    }

    // cannonShoot, collectorScript and powerUpObj vibrate only when "Vibration" is 1
    private bool vibrationIsOn() {
        return PlayerPrefs.GetInt("Vibration") == 1;
    }

    private void updateMusicButton() {
        showToggle(musicOnButton, musicOffButton, musicIsOn());
    }

    private void updateSfxButton() {
        showToggle(sfxOnButton, sfxOffButton, sfxIsOn());
    }

    private void updateVibrationButton() {
        showToggle(vibrationOnButton, vibrationOffButton, vibrationIsOn());
    }

    private void showToggle(GameObject onButton, GameObject offButton, bool isOn) {
        if (onButton != null) {
            onButton.SetActive(isOn);
        }
        if (offButton != null) {
            offButton.SetActive(!isOn);
        }
    }

    private void setButtonsInteractable(bool interactable) {
        GameObject[] buttons = { musicOnButton, musicOffButton, sfxOnButton, sfxOffButton, vibrationOnButton, vibrationOffButton };
        foreach (GameObject buttonObj in buttons) {
            if (buttonObj != null && buttonObj.GetComponent<Button>() != null) {
                buttonObj.GetComponent<Button>().interactable = interactable;
            }
        }
    }

    private void findScripts() {
        if (mapUIScript == null) {
            GameObject mapObj = GameObject.Find("Map");
            if (mapObj != null) {
                mapUIScript = mapObj.GetComponent<mapUI>();
            }
        }
        if (sfxScript == null) {
            if (mapUIScript != null) {
                sfxScript = mapUIScript.sfxScript;
            }
            if (sfxScript == null && GameObject.Find("sfxController") != null) {
                sfxScript = GameObject.Find("sfxController").GetComponent<sfxController>();
            }
        }
        if (musicScript == null) {
            musicScript = FindObjectOfType<MusicController>();
        }
    }

    private void playSound() {
        if (sfxScript != null) {
            sfxScript.playSound("MenuClose", false);
        }
    }
}
