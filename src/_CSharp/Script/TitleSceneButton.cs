/*
 * Title-screen start button: a click fades into the Map scene through the loadScreen on
 * FadeSprite. Two seconds after start, the button label is replaced with the localized text for
 * Play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleSceneButton : MonoBehaviour
{

    public Button startButton;
    public loadScreen loadScreenComponent;
    public Text play;

    void Start()
    {
        loadScreenComponent = GameObject.Find("FadeSprite").GetComponent<loadScreen>();
        Debug.Log("Main Menu: Start button");
        startButton.onClick.AddListener(() => loadScreenComponent.loadSceneAnime("Map"));
        // The coroutine is started by name, so 2 is passed as the waitSec argument.
        StartCoroutine("updateText", 2);
    }
    private void updateAppVersionDisplay()
    {
    }

    private IEnumerator updateText(float waitSec)
    {
        // [Important] - ensure Localization is loaded
        yield return new WaitForSeconds(waitSec);
        play.text = Singleton<LocaleHelper>.Instance.GetLocalizedValue("Play");
    }
}
