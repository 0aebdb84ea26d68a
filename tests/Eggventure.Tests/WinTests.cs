using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

// Winning a level: the bonus stage fires the eggs left, the win popup shows the stars and the coins earned for new
// stars, PlayerScore.json and MainLevelUnlocked are saved, achievements counted; Replay and Next.
public class WinTests : TestBase
{
    static bool Shown(string name) => GameObject.Find(name) != null;

    [Fact]
    public void BonusStageThenWinPopupWithStarsCoinsAndTheSave()
    {
        EnterLevel(1, "easy", 100, 4, unlocked: 1);
        StartPlay();
        Do("tap 540 960");              // straight down through both tomatoes: the level is won with 4 eggs left
        Do("wait 12");

        // One auto fire for each egg left: the bonus stage fires all 4.
        Assert.Equal(4, logs.Count(l => l == "auto fire ball"));
        Assert.True(Shown("WinPopup"));
        var stars = GameObject.Find("GameManager").GetComponent<objective>().starAwarded;
        Assert.Equal(3, stars);
        Assert.Equal(new[] { true, true, true }, new[] { "winStar1", "winStar2", "winStar3" }.Select(Shown).ToArray());
        // One coin for each new star: 3 new stars give +3, so 100 becomes 103.
        Assert.Equal("+3", SavedGame.TextOf("coinsEarnedText"));
        Assert.Equal(103, PlayerPrefs.GetInt("PlayerCurrency"));
        // Winning level 1 with 1 unlocked raises it to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("MainLevelUnlocked"));
        var score = JSON.Parse(File.ReadAllText(SavedGame.SaveFile("PlayerScore.json")))["Level 1"];
        Assert.Equal(3, score["StarAward"].AsInt);
        // The saved hi-score is the same as the final score shown.
        Assert.Equal(SavedGame.TextOf("finalScoreText"), score["HiScore"].Value);
        Assert.Equal(1, SavedGame.Achievement("ach_levelCompleted_1")["currentprogress"].AsInt);

        // Replay: the same level again (the heart given back and taken again); no new stars, so no coins
        Do("click winReplayButton");
        Do("wait 3");
        // Still 4: the heart given back is taken again for the new attempt.
        Assert.Equal(4, PlayerPrefs.GetInt("PlayerLives"));
        Do("click objectiveStartButton");
        Do("wait 3");
        Do("tap 540 960");
        Do("wait 12");
        Assert.True(Shown("WinPopup"));
        Assert.Equal("Well Done!", SavedGame.TextOf("wellDoneText"));
        // No new stars, so no coins are shown or added.
        Assert.Equal("", SavedGame.TextOf("coinsEarnedText"));
        Assert.Equal(103, PlayerPrefs.GetInt("PlayerCurrency"));

        // Next: to the map, with the heart given back
        Do("click winNextButton");
        Do("wait 3");
        Assert.Equal("02_Map", Do("scene"));
        // 4 lives plus the heart given back makes 5.
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerLives"));
        NoScriptErrors();
    }
}
