// Achievement conditions counted per dish (the "condition" names in achievements.json).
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
