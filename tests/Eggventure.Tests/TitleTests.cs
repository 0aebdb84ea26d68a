/*
 * Starts the title scene and checks the Play button's scale animation, the fade animator's states
 * and the scene reached after Play, which depends on CompletedTutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The title pops in, and Play goes through the fade loader to the tutorial for a new player, else to the map.
public class TitleTests : TestBase
{
    [Fact]
    public void NewPlayerPlaysIntoTheTutorial()
    {
        StartIn("01_MainMenu");
        // The button starts at zero scale and is full size after 3 s.
        Assert.Equal(Vector3.zero, GameObject.Find("PlayButton").transform.localScale);
        Do("wait 3");
        Assert.Equal(Vector3.one, GameObject.Find("PlayButton").transform.localScale);
        Assert.Equal("Play", GameObject.Find("PlayButton").GetComponentInChildren<Text>().text);

        Assert.Equal("> clicked PlayButton", Do("click PlayButton"));
        Assert.Equal("FadeIn", GameObject.Find("FadeSprite").GetComponent<Animator>().currentState);
        Do("wait 5");
        Assert.Equal("00_Tutorial", Do("scene"));
        Assert.Equal("FadeOut", GameObject.Find("FadeSprite").GetComponent<Animator>().currentState);
        NoScriptErrors();
    }

    [Fact]
    public void PlayerWhoFinishedTheTutorialGoesToTheMap()
    {
        StartIn("01_MainMenu");
        // Set after StartIn but before the click, so Play finds the flag when it is clicked.
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        Do("wait 3");
        Do("click PlayButton");
        // A second click during the fade is refused because the button is no longer interactable.
        Assert.Equal("button 'PlayButton' is not interactable", Do("click PlayButton"));
        Do("wait 5");
        Assert.Equal("02_Map", Do("scene"));
        NoScriptErrors();
    }
}
