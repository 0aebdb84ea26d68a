/*
 * Checks the debug helpers. The developer panel's devFps button shows an FPS label drawn through
 * GUI, and the tempSave object outlives a level restart. Three components are built on bare
 * objects with EngineHost.Build, and EngineHost.Frame then runs their per-frame work.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The debug tools: the FPS display the developer panel toggles (AppManager.triggerFpsDisplay), the level's
// tempSave holder, and, on objects of their own (nothing in the game places them), wireframe (debugMode), the
// sprite swap on tap (spriteTest) and mesh combining (CombineChildren).
public class DebugToolTests : TestBase
{
    [Fact]
    public void DeveloperPanelTogglesTheFpsDisplay()
    {
        StartIn("03_Level");
        // Each click toggles the label: on, off, then on again; the wait lets frames run so a
        // frame time is measured, 16.7 ms being one frame at 60 fps.
        Do("click devFps");
        Do("wait 2");
        Assert.Equal(new[] { "16.7 ms (60 fps)" }, GUI.labels);
        Do("click devFps");
        Assert.Empty(GUI.labels);
        Do("click devFps");
        Assert.Single(GUI.labels);
        // After three toggles Managers holds one FPSDisplay, so switching back on does not add a
        // second component.
        Assert.Single(GameObject.Find("Managers").GetComponents<FPSDisplay>());
        NoScriptErrors();
    }

    [Fact]
    public void TempSaveIsKeptSingleAcrossARestartAndRemembersTheLevel()
    {
        EnterLevel(2);
        // Kept before the restart so the same instance can be compared after it; the later != null
        // uses Unity's comparison, which is false for a destroyed object.
        var kept = GameObject.Find("tempSaveObj").GetComponent<tempSave>();
        Do("wait 1");
        Do("click devRestart");
        Do("wait 1");
        Assert.Equal("03_Level", Do("scene"));
        Assert.True(kept != null);
        Assert.Equal(2, kept.savedLevel);
        // ScriptManager in the reloaded level points at the kept instance, not a new one.
        Assert.Same(kept, GameObject.Find("GameManager").GetComponent<ScriptManager>().tempSaveScript);

        // a second copy (as a scene file holding one would make) removes itself
        EngineHost.Build(() => new GameObject("tempSaveObj").AddComponent<tempSave>());
        // Only one tempSave remains and only one cachedObjs exists, so the removed duplicate left
        // no extra cachedObjs behind.
        Assert.Single(EngineHost.SceneObjects(), g => g.GetComponent<tempSave>() != null);
        Assert.Single(EngineHost.SceneObjects(), g => g.name == "cachedObjs");
        NoScriptErrors();
    }

    [Fact]
    public void DebugCameraDrawsInWireframe()
    {
        EngineHost.Build(() => new GameObject("DebugCamera").AddComponent<Camera>().gameObject.AddComponent<debugMode>());
        // Wireframe is not on when the component is added, only once a frame has run.
        Assert.False(GL.wireframe);
        EngineHost.Frame();
        Assert.True(GL.wireframe);
    }

    [Fact]
    public void TappingTheTableSwapsTableAndBackgroundSprites()
    {
        var bg = new[] { Resources.Load<Sprite>("Graphics/bg_day"), Resources.Load<Sprite>("Graphics/bg_night") };
        var table = new[] { Resources.Load<Sprite>("Graphics/table_wood"), Resources.Load<Sprite>("Graphics/table_marble") };
        SpriteRenderer background = null, tableRenderer = null;
        EngineHost.Build(() =>
        {
            // Tagged MainCamera so Camera.main finds it for turning taps into world points. Size
            // 10 makes the 1920-pixel-high screen 20 units tall, 96 pixels a unit. Tap y 480 is
            // 480 pixels below the centre at 960, so it lands 5 units down, on the table at -5.
            var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            cam.orthographicSize = 10f;
            new GameObject("GameManager");
            background = new GameObject("background").AddComponent<SpriteRenderer>();
            background.sprite = bg[0];
            var go = new GameObject("table");
            go.transform.position = new Vector3(0, -5f, 0);
            go.AddComponent<BoxCollider2D>().size = new Vector2(4f, 2f);
            tableRenderer = go.AddComponent<SpriteRenderer>();
            tableRenderer.sprite = table[0];
            var swap = go.AddComponent<spriteTest>();
            swap.backgroundSprite.AddRange(bg);
            swap.tableSprite.AddRange(table);
        });

        // 1400 is 440 pixels above the centre, about 4.6 units up and clear of the table's -6 to
        // -4.
        Do("tap 540 1400"); // above the table: nothing
        Assert.Same(bg[0], background.sprite);
        Do("tap 540 480"); // world (0, -5)
        Assert.Same(bg[1], background.sprite);
        Assert.Same(table[1], tableRenderer.sprite);
        // A second tap on the table swaps both sprites back to the first in each list.
        Do("tap 540 480");
        Assert.Same(bg[0], background.sprite);
        Assert.Same(table[0], tableRenderer.sprite);
        Assert.Contains("table touched!", logs);
        NoScriptErrors();
    }

    [Fact]
    public void ChildMeshesAreCombinedPerMaterial()
    {
        GameObject shelf = null;
        // Three empty meshes kept here so each combined mesh can be checked, by reference, against
        // the meshes it was built from.
        Mesh[] meshes = { new Mesh(), new Mesh(), new Mesh() };
        EngineHost.Build(() =>
        {
            shelf = new GameObject("shelf");
            var wood = new Material { name = "wood" };
            var metal = new Material { name = "metal" };
            for (int i = 0; i < 3; i++)
            {
                var part = new GameObject("part" + i);
                part.transform.SetParent(shelf.transform, false);
                part.AddComponent<MeshFilter>().sharedMesh = meshes[i];
                // Parts 0 and 1 share wood and part 2 has metal, which gives two material groups.
                part.AddComponent<MeshRenderer>().sharedMaterial = i < 2 ? wood : metal;
            }
            shelf.AddComponent<CombineChildren>();
        });

        EngineHost.Frame();
        // Keyed by material name, so each material must end up on a single renderer, or
        // ToDictionary would throw on the repeated key.
        var combined = shelf.GetComponentsInChildren<MeshRenderer>().ToDictionary(r => r.sharedMaterial.name, r => r.GetComponent<MeshFilter>().mesh.combinedFrom);
        Assert.Equal(new[] { meshes[0], meshes[1] }, combined["wood"]);
        Assert.Equal(new[] { meshes[2] }, combined["metal"]);
        // The three parts stay as children, and the two added children are the combined meshes,
        // one for each material.
        Assert.Equal(2, shelf.transform.childCount - 3);
        // Only renderers on Combined mesh objects are found, so the parts no longer have active
        // renderers of their own.
        Assert.All(shelf.GetComponentsInChildren<MeshRenderer>(), r => Assert.Equal("Combined mesh", r.gameObject.name));
        NoScriptErrors();
    }
}
