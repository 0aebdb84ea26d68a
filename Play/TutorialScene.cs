using UnityEngine;
using UnityEngine.UI;
using B = Build;

/// <summary>
/// 00_Tutorial: the level objects (LevelScene.Layout, tutorial flavour: no developer panel) loading LevelData/Level_0,
/// plus "TutorialSettings" with Tutorial_Logic and its four instruction objects. The tutorial shows no objective popup
/// (popupMenu.applyObjectiveContents, which fills the top panel in 03_Level, is not run), so this scene's top panel holds
/// its target icon ready-made: one icon for Level_0's target (Tomato), listed in objective.targetIconImages/Text as the
/// inspector would hold it, for objective.compareIngredients and objectiveTextIcon.
/// The player swipes to aim (`drag`), taps to shoot (`tap`) and cooks with the tomato.
/// </summary>
public static class TutorialScene
{
    public static void Build()
    {
        var refs = LevelScene.Layout(true);

        var icon = Object.Instantiate(Resources.Load<GameObject>(Prefabs.TopTargetPath), refs.topPanelIcons.transform);
        icon.name = "targetIcon";
        var image = icon.GetComponent<Image>();
        image.sprite = Resources.Load<SpriteRenderer>("Prefabs/Scene/Level/TopPanel/Ingredients/Tomato").sprite;
        var count = icon.transform.GetChild(1).GetComponent<Text>();
        count.text = "1";
        refs.objective.targetIconImages.Add(image);
        refs.objective.targetIconText.Add(count);

        var settings = B.Obj("TutorialSettings");
        var ui = B.Obj("TutorialCanvas", refs.canvas.transform);
        GameObject Instruction(string name, string text)
        {
            var go = B.Obj(name, ui.transform);
            go.AddComponent<Image>();
            B.Text("Text", go.transform, text);
            return go;
        }
        var logic = settings.AddComponent<Tutorial_Logic>();
        logic.swipeToAimObj = Instruction("swipeToAim", "Swipe to aim");
        logic.tapToShootObj = Instruction("tapToShoot", "Tap to shoot");
        logic.tryCookWithTomatoObj = Instruction("tryCookWithTomato", "Try cooking with the tomato");
        logic.completedObj = Instruction("tutorialCompleted", "Well done!");

        refs.ingredientManager.tutorialLogicComponent = logic;
        refs.textAnime.tutorialLogicComponent = logic;
        refs.objectiveTextIcon.tutorialLogicComponent = logic;
    }
}
