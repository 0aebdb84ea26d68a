/*
 * Chooses which collector asks for a dish, shows its recipe bubble and tracks the dish animations
 * that end a level. applyProperties must run first: it pulls references from ScriptManager and
 * blanks every bubble slot. randomSelectCollector then sets selectedCollector and its dish, and
 * fillBubble reads that collector's recipe to draw up to two ingredients under it. animeInPlay
 * counts running animations and asks the popup menu for a win check as each one ends.
 * updateDishesCookedAchievement forwards the meal counters that collectorAnime increments.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class collectorManager : MonoBehaviour
{
    // Ref Other Scripts
    public ScriptManager scriptManagerScript;
    public ballManager ballManagerScript;
    basicSettings basicSettingsScript;
    public popupMenu popupMenuScript;

    // Ref Of Selected Collector
    public GameObject selectedCollector;

    // Ref Must On Recipe Mode, Including Both Recipe & Order Text
    public Text recipeText;
    public GameObject recipeBubble;

    // More Than 1, Finish The Game on Last One Of The Collector
    public int numAnimeInPlay;

    // For Achievement Uses, The Detection Are Hide In collectorAnime Script
    public int pizzaCooked;
    public int omeletteCooked;
    public int breakfastCooked;
    public int toastCooked;
    public int friedEggCooked;
    public int eggSoupCooked;
    public int boiledEggCooked;

    // The ingredName is the sprite of the required ingredients and the int is the amount of required ingredients
    public Dictionary<Sprite, int> ingredSetInfo = new Dictionary<Sprite, int>();

    /// <summary>
    /// Rebuilt on every randomSelectCollector call from the children of this object.
    /// </summary>
    List<GameObject> collectorList = new List<GameObject>();

    // Temp List to Simplize The indexing And Transform.getChild()
    public List<GameObject> bubbleIngredSet = new List<GameObject>();

    private collectorManager collectorManagerComponent;

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {

    }

    public void applyProperties(ScriptManager scriptManager, popupMenu popupScript)
    {
        scriptManagerScript = scriptManager;
        popupMenuScript = popupScript;
        // basicSettingsScript and ballManagerScript must already be set on ScriptManager when this
        // runs, since they are copied once here.
        basicSettingsScript = scriptManagerScript.basicSettingsScript;
        ballManagerScript = scriptManagerScript.ballManagerScript;

        resetBubbleIcons();
    }

    public void updateDishesCookedAchievement()
    {
        // Counters at zero are skipped, so only dishes cooked at least once are reported.
        if (pizzaCooked > 0)
        {
            scriptManagerScript.jsonAchievementComponent.updateAchievementList(
                AchievementType.Types.pizzaCooked.ToString(),
                pizzaCooked);
        }

        if (omeletteCooked > 0)
        {
            scriptManagerScript.jsonAchievementComponent.updateAchievementList(
                AchievementType.Types.omeletteCooked.ToString(),
                omeletteCooked);
        }

        if (breakfastCooked > 0)
        {
            scriptManagerScript.jsonAchievementComponent.updateAchievementList(
                AchievementType.Types.breakfastCooked.ToString(),
                breakfastCooked);
        }

        if (toastCooked > 0)
        {
            scriptManagerScript.jsonAchievementComponent.updateAchievementList(
                AchievementType.Types.toastCooked.ToString(),
                toastCooked);
        }

        if (friedEggCooked > 0)
        {
            scriptManagerScript.jsonAchievementComponent.updateAchievementList(
                AchievementType.Types.friedEgg.ToString(),
                friedEggCooked);
        }

        if (eggSoupCooked > 0)
        {
            scriptManagerScript.jsonAchievementComponent.updateAchievementList(
                AchievementType.Types.eggSoup.ToString(),
                eggSoupCooked);
        }

        if (boiledEggCooked > 0)
        {
            scriptManagerScript.jsonAchievementComponent.updateAchievementList(
                AchievementType.Types.boiledEgg.ToString(),
                boiledEggCooked);
        }
    }

    //for brain usage
    public void removeRecipeScript()
    {
        // Problem Occur Due To fillBubble != removeRecipeScript, Need A Public Function To Disable Bubble Manually
        fillBubble(false);

        // Each direct child's first child is expected to carry the recipe; Destroy removes it at
        // the end of the frame, not immediately.
        foreach (Transform childObj in transform)
        {
            Destroy(childObj.GetChild(0).GetComponent<recipe>());
        }
    }

    public void getNewRecipe()
    {
    }

    // Use For Non-Brain Usage
    public void randomSelectCollector()
    {
        // Once the tutorial is marked complete, this returns at once and leaves selectedCollector
        // as it was.
        if (PlayerPrefs.GetInt("CompletedTutorial") == 1)
            return;

        if (basicSettingsScript.endGame == false)
        {
            collectorList.Clear();

            foreach (Transform childObj in transform)
            {
                // Don't Take Any Missing Collector
                if (childObj.name.Contains("Missing") == false)
                    collectorList.Add(childObj.gameObject);
            }

            // At most one attempt per eligible collector. Picks are random and can repeat, and a
            // collector whose recipe has an empty availableDishes or dishList is dropped from the
            // list. The list never empties here, because attempt k follows at most k − 1 removals.
            for (int i = collectorList.Count; i > 0; i--)
            {
                // The Child Index Are "Clockwise" Based On collectors Transform, The Topmost Is 0, The Next Is 1, ...
                selectedCollector = collectorList[Random.Range(0, collectorList.Count)].gameObject.transform.GetChild(0).gameObject;

                if (selectedCollector.GetComponent<recipe>() != null)
                {
                    if (selectedCollector.GetComponent<recipe>().availableDishes.Count > 0 &&
                        selectedCollector.GetComponent<recipe>().dishList.Count > 0)
                    {
                        // randomly selected until there is the collector which can receive dish
                        i = 0;

                        // Setting i to 0 above ends the loop after this assignment; getDish
                        // supplies the dish this collector now waits for.
                        selectedCollector.GetComponent<collectorScript>().selectedDishObj = selectedCollector.GetComponent<recipe>().getDish();
                    }
                    else
                    {
                        if (collectorList.Count > 0)
                            collectorList.Remove(selectedCollector.transform.parent.gameObject);

                        selectedCollector = null;
                    }
                }
            }
        }
        else
        {
            selectedCollector = null;
        }
    }

    // Use For fillCollectorBubble()
    public void fillBubble(bool setEnable)
    {
        if (setEnable)
        {
            recipeBubble.SetActive(true);

            recipe recipeComponent = selectedCollector.GetComponent<recipe>();

            // One ingredient goes in slot 0 and two go in slots 1 and 2. More than two leaves
            // every slot unchanged and only logs, though the bubble is still shown and moved.
            switch (recipeComponent.ingredients.Count)
            {
                case 0:
                    break;
                case 1:
                    fillCollectorBubble(bubbleIngredSet[0], recipeComponent.ingredients.Keys.ElementAt(0));
                    break;
                case 2:
                    fillCollectorBubble(bubbleIngredSet[1], recipeComponent.ingredients.Keys.ElementAt(0));
                    fillCollectorBubble(bubbleIngredSet[2], recipeComponent.ingredients.Keys.ElementAt(1));
                    break;
                default:
                    Debug.Log("fillBubble() = null");
                    break;
            }

            // Places the bubble 1.5 units below the collector, e.g. a collector at (2, 3) puts it
            // at (2, 1.5).
            recipeBubble.transform.position = new Vector2(
                selectedCollector.transform.position.x,
                selectedCollector.transform.position.y - 1.5f);
        }
        else
        {
            recipeBubble.SetActive(false);
        }
    }

    // Use For fillBubble()
    void fillCollectorBubble(GameObject parentObj, string targetName)
    {
        // Child 0 of a slot holds the icon and child 1 the count; targetName must be a key of both
        // recipe dictionaries, or the lookup throws KeyNotFoundException.
        parentObj.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite =
            selectedCollector.GetComponent<recipe>().ingredNameConverter[targetName];

        parentObj.transform.GetChild(1).GetComponent<Text>().text =
            selectedCollector.GetComponent<recipe>().ingredients[targetName].ToString();
    }

    // A Function To Set All bubble's Icon And Number To Null
    public void resetBubbleIcons()
    {
        // Clears every slot so no icon or count from a former recipe shows.
        for (int i = 0; i < bubbleIngredSet.Count; i++)
        {
            bubbleIngredSet[i].transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = null;
            bubbleIngredSet[i].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Each running dish animation raises numAnimeInPlay for animePlayLength seconds. As each one
    /// ends, the popup menu's delayedWinPopup starts, so overlapping animations start it once each.
    /// </summary>
    public IEnumerator animeInPlay(float animePlayLength)
    {
        numAnimeInPlay += 1;

        yield return new WaitForSeconds(animePlayLength);

        numAnimeInPlay -= 1;
        StartCoroutine(popupMenuScript.delayedWinPopup());
    }
}
