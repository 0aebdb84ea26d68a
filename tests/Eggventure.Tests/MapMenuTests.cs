using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The gallery, the settings menu and the credits on 02_Map, each counted as an open popup while it shows.
public class MapMenuTests : TestBase
{
    [Fact]
    public void GalleryMenuAndCreditsOpenAndCloseKeepingThePopupCountAndSettingsAreSaved()
    {
        StartIn("02_Map");   // a new player: music, sound effects and vibration on
        Do("wait 1");
        var map = GameObject.Find("Map").GetComponent<mapUI>();
        var sfx = GameObject.Find("sfxController").GetComponent<AudioSource>();

        Do("click GalleryBtn");
        // Each open popup adds one to numOfPopupEnabled; while it is above 0 the map won't scroll.
        Assert.Equal(1, map.numOfPopupEnabled);
        Assert.True(GameObject.Find("GalleryDim").GetComponent<Image>().enabled);
        // Cleared so that only the sounds from the next click are compared.
        sfx.played.Clear();
        Do("click GalleryImage");
        Assert.Equal(new[] { "MenuClose" }, sfx.played);
        Do("click GalleryClose");
        // The wait lets the close finish before the count and the dim are checked.
        Do("wait 1");
        Assert.Equal(0, map.numOfPopupEnabled);
        Assert.False(GameObject.Find("GalleryDim").GetComponent<Image>().enabled);

        Do("click MenuBtn");
        Do("wait 1");
        Assert.Equal(1, map.numOfPopupEnabled);
        // Each On button turns its setting off and saves 0.
        Do("click MusicOn");
        Do("click SfxOn");
        Do("click VibrationOn");
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        Assert.Equal(0, PlayerPrefs.GetInt("Vibration"));
        // Music off pauses the music source rather than stopping it.
        Assert.True(GameObject.Find("MusicController").GetComponent<AudioSource>().paused);
        Assert.NotNull(GameObject.Find("MusicOff"));

        // credits replace the menu
        Do("click CreditsBtn");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("CreditsPage"));
        Assert.Null(GameObject.Find("MenuCanvas"));
        // The credits take the menu's place, so the count stays at 1 rather than 2.
        Assert.Equal(1, map.numOfPopupEnabled);
        Do("click CreditsClose");
        Do("wait 1");
        Assert.Null(GameObject.Find("CreditsPage"));
        Assert.Equal(0, map.numOfPopupEnabled);

        // the menu shows the saved settings again; closed, the map answers a level button
        Do("click MenuBtn");
        // Reopened, the menu builds its buttons from the saved 0 values.
        Assert.NotNull(GameObject.Find("SfxOff"));
        Assert.NotNull(GameObject.Find("VibrationOff"));
        Do("click MenuClose");
        Do("wait 1");
        // With no popup counted, the map takes level button clicks again.
        Do("click Button 1");
        Assert.NotNull(GameObject.Find("MapInfoContainer"));
        NoScriptErrors();
    }
}
