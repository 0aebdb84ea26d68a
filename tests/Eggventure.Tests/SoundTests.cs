/*
 * Checks that the saved Music and SFX settings gate playback from the title, through the map and
 * into a level. It reads AudioSource state: paused, isPlaying, mute and the played list of clip
 * names. The level test reads the four layers on the music object as an audible mask before and
 * after an egg is spent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Sound effects play only while SFX is on; the title/map music and the level's layered music follow PlayerPrefs
// Music, and the level music switches its layers with the eggs left.
public class SoundTests : TestBase
{
    [Fact]
    public void SavedSettingsKeepTheGameQuietUntilThePlayerTurnsSoundBackOn()
    {
        SavedGame.ReturningPlayer(1, 0, 5);
        PlayerPrefs.SetInt("Music", 0);
        PlayerPrefs.SetInt("SFX", 0);
        StartIn("01_MainMenu");
        // Checked right after StartIn, before any wait, so the music is paused from the first
        // frame.
        Assert.True(GameObject.Find("MusicController").GetComponent<AudioSource>().paused);
        Do("wait 3");
        Do("click PlayButton");
        Do("wait 5");
        Assert.Equal("02_Map", Do("scene"));

        var mapMusic = GameObject.Find("MusicController").GetComponent<AudioSource>();
        var sfx = GameObject.Find("sfxController").GetComponent<AudioSource>();
        Assert.True(mapMusic.paused);
        Do("click MenuBtn");
        // The SfxOff click itself stays silent. The MusicOff click then records MenuClose, so
        // sound effects are now on, and that click also resumes the map music.
        Do("click SfxOff");
        Assert.Empty(sfx.played);
        Do("click MusicOff");
        Assert.Equal(new[] { "MenuClose" }, sfx.played);
        Assert.True(mapMusic.isPlaying);
        NoScriptErrors();
    }

    [Fact]
    public void LevelMusicLayersFollowTheEggsLeftAndTheInLevelMenu()
    {
        PlayerPrefs.SetInt("Music", 1);
        PlayerPrefs.SetInt("SFX", 1);
        EnterLevel(1, "normal");
        var layers = GameObject.Find("music").GetComponents<AudioSource>();
        // A layer is audible when it plays unmuted. The mask has one bool per AudioSource, in
        // component order.
        bool[] Audible() => layers.Select(l => l.isPlaying && !l.mute).ToArray();

        Do("wait 1");
        Assert.Equal(4, GameObject.Find("GameManager").GetComponent<basicSettings>().shotsRemain);
        // With 4 eggs left, layers 0 and 2 are audible.
        Assert.Equal(new[] { true, false, true, false }, Audible());

        StartPlay();
        Do("drag 540 1200 100 1200");
        Do("tap 540 1000");
        Do("wait 4");
        Assert.Equal(3, GameObject.Find("GameManager").GetComponent<basicSettings>().shotsRemain);
        Do("wait 25");   // the layers change at the half of the music's phrase (30 s)
        // With one egg spent, the audible pair moves to layers 0 and 1.
        Assert.Equal(new[] { true, true, false, false }, Audible());

        var sfx = GameObject.Find("sfxController").GetComponent<AudioSource>();
        Do("click MenuButton");
        Do("click sfxOnButton");
        Assert.Equal(0, PlayerPrefs.GetInt("SFX"));
        // The count taken here shows that the music and resume clicks add no sound once
        // sfxOnButton has written SFX as 0. Afterwards every layer is silent.
        int sounds = sfx.played.Count;
        Do("click musicOnButton");
        Do("click resumeButton");
        Assert.Equal(sounds, sfx.played.Count);
        Assert.Equal(new[] { false, false, false, false }, Audible());
        NoScriptErrors();
    }
}
