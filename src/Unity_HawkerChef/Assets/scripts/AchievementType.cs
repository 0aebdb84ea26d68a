// Achievement conditions counted per dish (collectorManager.updateDishesCookedAchievement).
// Each name is the "condition" string of its achievements in Resources achievements.json (JsonAchievement).
public class AchievementType {

    public enum Types {
        pizzaCooked,
        omeletteCooked,
        breakfastCooked,
        toastCooked,
        friedEgg,
        eggSoup,
        boiledEgg
    }
}
