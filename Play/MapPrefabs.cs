using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 02_Map scene's own prefabs, referenced from its inspector fields (not loaded by the scripts through Resources):
/// the level button (mapUI.buttonPrefab), the achievement row (mapSceneAchievementPopup.achievementPrefab) and the
/// character skin icon (mapSceneCharacterSelectionPopup.characterSkinPrefab). They are registered as
/// prefab assets under Prefabs/02_Map/ so that Instantiate clones them as Unity clones a prefab.
/// </summary>
public static class MapPrefabs
{
    public const string LevelButton = "Prefabs/02_Map/LevelButton";
    public const string AchievementRow = "Prefabs/02_Map/AchievementRow";
    public const string CharacterSkinIcon = "Prefabs/02_Map/CharacterSkinIcon";

    public static void Register()
    {
        EngineHost.RegisterPrefab(LevelButton, BuildLevelButton);
        EngineHost.RegisterPrefab(AchievementRow, BuildAchievementRow);
        EngineHost.RegisterPrefab(CharacterSkinIcon, BuildCharacterSkinIcon);
    }

    // mapUI.spawnLevelButtons: Button; child "levelText" (Text); child "starIcon" whose child (StarAward - 1) is shown
    static GameObject BuildLevelButton()
    {
        var go = new GameObject("LevelButton");
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        global::Build.Text("levelText", go.transform, "");
        var stars = global::Build.Obj("starIcon", go.transform, 0, -0.4f);
        for (int i = 1; i <= 3; i++) global::Build.Inactive("star" + i, stars.transform).AddComponent<Image>();
        return go;
    }

    // mapSceneAchievementPopup.updateAchievement: row Image; child 0 title Text; 1 bar (child 0 fill); 2 progress Text;
    // 3 claim Button + button_enlarge (child 0 Text, child 1 overlay with child 0 Text); 4 claimed mask Image
    static GameObject BuildAchievementRow()
    {
        var go = new GameObject("AchievementRow");
        go.AddComponent<Image>();
        ((RectTransform)go.transform).sizeDelta = new Vector2(900, 200);
        global::Build.Text("title", go.transform);
        var bar = global::Build.Image("progressBar", go.transform);
        bar.rectTransform.sizeDelta = new Vector2(500, 40);
        global::Build.Image("progressFill", bar.transform).rectTransform.sizeDelta = new Vector2(500, 40);
        global::Build.Text("progressText", go.transform);
        var claim = global::Build.Obj("ClaimButton", go.transform);
        claim.AddComponent<Image>();
        claim.AddComponent<Button>();
        claim.AddComponent<button_enlarge>();
        global::Build.Text("rewardText", claim.transform);
        var overlay = global::Build.Obj("claimOverlay", claim.transform);
        overlay.AddComponent<Image>();
        global::Build.Text("overlayRewardText", overlay.transform);
        var mask = global::Build.Image("claimedMask", go.transform);
        mask.enabled = false;
        return go;
    }

    // mapSceneCharacterSelectionPopup: icon Image; child 0 the tick (Image + Animator "Map_TickScaleUp"/"Map_TickScaleDown")
    static GameObject BuildCharacterSkinIcon()
    {
        var go = new GameObject("CharacterSkinIcon");
        go.AddComponent<Image>();
        AddTick(go.transform);
        return go;
    }

    static GameObject AddTick(Transform parent)
    {
        var tick = global::Build.Obj("tick", parent);
        tick.AddComponent<Image>();
        global::Build.Animator(tick, "Map_TickScaleUp", 0.3f, "Map_TickScaleDown", 0.3f);
        return tick;
    }
}
