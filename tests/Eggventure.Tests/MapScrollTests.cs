using UnityEngine;
using Xunit;

// The map scrolls with a drag, stays within its bounds, and holds still while a popup is open.
public class MapScrollTests : TestBase
{
    [Fact]
    public void DraggingScrollsTheMapWithinItsBoundsUnlessAPopupIsOpen()
    {
        SavedGame.ReturningPlayer(1, 0, 5);
        StartIn("02_Map");
        Do("wait 1");
        var map = GameObject.Find("Map").transform;
        var decoration = GameObject.Find("MapDecoration").transform;
        // The map starts at y 0, with level 1 at the bottom.
        Assert.Equal(0f, map.position.y);

        // the map shows level 1 at the bottom: it can't go lower
        Do("drag 540 300 540 1500");
        Do("wait 1");
        Assert.Equal(0f, map.position.y);

        // a finger moving down 1200 of 1920 pixels moves the map 6.25 of the camera's 10 units
        Do("drag 540 1500 540 300");
        Do("wait 1");
        Assert.Equal(-6.25f, map.position.y, 2);
        Assert.Equal(2.5f, decoration.position.x);

        // up to the top of the map (contentOverflowTopY); the decoration has slid its full 2 units aside
        for (int i = 0; i < 6; i++) Do("drag 540 1800 540 100");
        Do("wait 0.5");
        Assert.Equal(-45f, map.position.y);
        Assert.Equal(4.5f, decoration.position.x, 2);

        // with the menu open the map stays where it is
        Do("click MenuBtn");
        // This drag would scroll back down if the map took it.
        Do("drag 540 100 540 1800");
        Do("wait 1");
        Assert.Equal(-45f, map.position.y);
        NoScriptErrors();
    }
}
