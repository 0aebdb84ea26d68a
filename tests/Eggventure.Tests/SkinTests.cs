/*
 * Drives the map's character-selection popup with typed commands and rereads CharacterSkin.json
 * after each select click. The save is written with WriteSkins before StartIn. Drags move the
 * carousel and the waits let it settle before skinName and the button label are read. Entering a
 * level at the end checks that only the selected skins reach ballManager.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static SavedGame;

// Choosing the egg skins to play with (CharacterSkin.json: "1" selected, "0" owned but not selected).
public class SkinTests : TestBase
{
    [Fact]
    public void SwipingToASkinAndSelectingItSavesTheChoiceButTheLastSelectedSkinStays()
    {
        ReturningPlayer(3, 0, 3);
        WriteSkins("{\"Pong\":\"1\",\"Poachy\":\"0\"}");
        StartIn("02_Map");
        Do("wait 1");
        Do("click CharacterBtn");
        Do("wait 1");
        // The count is the two owned entries written above against the carousel's total.
        Assert.Equal("2 / 8", TextOf("skinUnlockedText"));
        Assert.Equal("Deselect", TextUnder("CharacterSelect", "Text"));

        Do("click CharacterSelect");   // Pong is the only one selected: it stays
        Assert.Equal("1", Skins()["Pong"].Value);
        Assert.Equal("Deselect", TextUnder("CharacterSelect", "Text"));

        // A 50-pixel drag to the left lands on the next skin, Poachy.
        Do("drag 600 1000 550 1000");
        Do("wait 1.5");
        Assert.Equal("Poachy", TextOf("skinName"));
        Assert.Equal("Select", TextUnder("CharacterSelect", "Text"));
        Do("click CharacterSelect");
        Assert.Equal("1", Skins()["Poachy"].Value);

        Do("drag 600 1000 650 1000");
        Do("wait 1.5");
        Assert.Equal("Pong", TextOf("skinName"));
        // Deselecting Pong now works because Poachy is still selected, so at least one skin stays
        // selected.
        Do("click CharacterSelect");
        Assert.Equal("0", Skins()["Pong"].Value);

        Do("drag 600 1000 450 1000");   // past Poachy, to a skin not owned
        Do("wait 1.5");
        Assert.Equal("Locked", TextUnder("CharacterSelect", "Text"));
        Do("click CharacterSelect");
        // Selecting a locked skin adds no entry, so the save still holds two.
        Assert.Equal(2, Skins().Count);

        Do("click CharacterClose");     // the chosen skin reaches the level's eggs
        Do("wait 1");
        Do("click Button 1");
        Do("wait 1");
        Do("click CookEasy");
        Do("wait 5");
        var eggs = UnityEngine.GameObject.Find("balls").GetComponent<ballManager>().availableBallSkins;
        // Poachy is the only skin left at "1", so it is the only one the level's eggs use.
        Assert.Equal(new[] { "Poachy" }, eggs.Select(e => e.name));
        NoScriptErrors();
    }

    [Fact]
    public void ThePageOpensCenteredOnTheLastSkinWhenSetToFocusIt()
    {
        ReturningPlayer(3, 0, 3);
        StartIn("02_Map");
        // Set after StartIn and before CharacterBtn opens the popup. The last child must then sit
        // at the center point's x to 3 decimal places.
        Object.FindObjectOfType<mapSceneCharacterSelectionPopup>().characterSkinFocus = mapSceneCharacterSelectionPopup.characterSkinDisplay.fromLast;
        Do("click CharacterBtn");
        Do("wait 1");
        var skins = GameObject.Find("CharacterContainer").transform;
        Assert.Equal(GameObject.Find("CharacterCenterPoint").transform.position.x, skins.GetChild(skins.childCount - 1).position.x, 3);
        NoScriptErrors();
    }
}
