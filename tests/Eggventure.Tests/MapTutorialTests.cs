using UnityEngine;
using Xunit;

// The first map visit after level 1 walks the player through the gift box, the egg gift and the character page.
public class MapTutorialTests : TestBase
{
    /// <summary>
    /// GameObject.Find skips inactive objects, so a hidden arrow counts as not shown.
    /// </summary>
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void TutorialStepsThroughGiftBoxEggGiftAndCharacterPageSavingEachStep()
    {
        // Level 1 is done but no map step is; with 0 coins the egg gift can't be paid for until
        // the free gift has paid out.
        PlayerPrefs.SetInt("newPlayerKey", 1);
        PlayerPrefs.SetInt("CompletedTutorial", 1);
        PlayerPrefs.SetInt("MainLevelUnlocked", 2);
        PlayerPrefs.SetInt("PlayerCurrency", 0);
        StartIn("02_Map");
        Do("wait 1");
        Assert.True(Shown("GiftBoxArrow"));

        // the egg gift out of turn doesn't count as its step
        Do("click EggGiftBtn");
        Do("click GiftClose");
        Do("wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt("CompletedEggGiftTutorial"));

        // the first free gift is 50 coins, enough for the egg gift
        Do("click GiftBoxBtn");
        // The step is saved on the click, before the gift is opened.
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedGiftBoxTutorial"));
        Assert.False(Shown("GiftBoxArrow"));
        Do("click GiftOpen");
        // The wait covers the opening before the coins are checked.
        Do("wait 4");
        Assert.Equal(50, PlayerPrefs.GetInt("PlayerCurrency"));
        Do("click GiftClose");
        Do("wait 1");
        // Each arrow shows only once the previous step's popup has closed.
        Assert.True(Shown("EggGiftArrow"));

        Do("click EggGiftBtn");
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedEggGiftTutorial"));
        Assert.False(Shown("EggGiftArrow"));
        Do("click GiftOpen");
        Do("wait 4");
        Do("click GiftSelect");
        Do("wait 1");
        Assert.True(Shown("CharacterArrow1"));

        Do("click CharacterBtn");
        Do("wait 1");
        // The step is saved as soon as the page opens; its second arrow then points inside the
        // page.
        Assert.Equal(1, PlayerPrefs.GetInt("CompletedCharacterSelectionTutorial"));
        Assert.False(Shown("CharacterArrow1"));
        Assert.True(Shown("CharacterArrow2"));
        Do("click CharacterClose");
        Do("wait 1");
        // Closing the page clears the tutorial's last arrow.
        Assert.False(Shown("CharacterArrow2"));
        NoScriptErrors();
    }
}
