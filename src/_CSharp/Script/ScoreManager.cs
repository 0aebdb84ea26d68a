/*
 * Turns object names into point values and shows each award as a floating number taken from a
 * small pool of reusable text objects. The constructor fills the name-to-points table and sets the
 * pool size, and Start then creates that many text instances under this object. getScore
 * multiplies a table value by a quantity. sendToScene takes the first pooled text, colours,
 * positions and fills it, and removes it from the pool. It then starts a coroutine that hands the
 * text back after one second.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    // Store food scores in a dictionary
    // Store and display scores

    // =========================== Score Text Animation
    // text animation prefabs - number, text lift speed(tanslate), text opacity // all animation should trigger at the same time and ends evntually
    public GameObject scoreTextPrefab;
    public Text totalScoreText;
    /// <summary>
    /// Pool of idle score texts. An entry leaves the list while it is on screen and rejoins it when
    /// removeFromScene runs.
    /// </summary>
    public List<GameObject> scoreTextObjList;

    int scoreTextObjCount;
    public Color green;
    public Color orange;

    // =========================== Score Dictionary
    Dictionary<string, float> scoreDict;

    public ScoreManager()
    {
        // >>>>>>>>>>>>>>> key [string] should be object name 
        scoreTextObjList = new List<GameObject>();
        // Number of texts created up front; sendToScene creates more only when every one of them
        // is in use.
        scoreTextObjCount = 5;
        // Points for a single object, keyed by exact object name. Lookups are case-sensitive, so a
        // name not spelled exactly as here scores zero.
        scoreDict = new Dictionary<string, float>
        {
            { "Bacon", 200f },
            { "Corn", 100f },
            { "Cucumber", 100f},
            { "Garlic", 200f },
            { "Mixed Sausage", 200f},
            { "Mushroom", 200f},
            { "Onions", 200f},
            { "Sausage", 200f},
            { "Tomato", 200f},
            { "23_EggStand", 200f},
            { "23_Oven1", 200f},
            { "23_Pan1", 200f},
            { "23_Pan2", 200f},
            { "23_Pan3", 200f},
            { "23_Pan4", 200f},
            { "23_ToasterB", 200f},

            { "Test", 350f},
        };
    }

    // Use this for initialization
    void Start () {
        checkScoreDict();
        generateScoreTextObjs();
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Example: getScore("Bacon", 3) gives 200 × 3 = 600. An unknown name gives 0 plus a log line,
    /// and a quantity of zero gives zero.
    /// </summary>
    public float getScore(string targetName, int quantity)
    {
        float score = 0;
        if (scoreDict.ContainsKey(targetName))
        {
            score = scoreDict[targetName] * quantity;
        }
        else
        {
            Debug.Log("scoreManager: unable to find score info for " + targetName);
        }

        return score;
    }

    void checkScoreDict()
    {
        string log = "Score Dictionary: ";
        // Builds one string such as [Bacon:200][Corn:100]... by reading the key and the value at
        // the same index.
        for (int i = 0; i < scoreDict.Count; i++)
        {
            log += "[" + scoreDict.Keys.ElementAt(i) + ":" + scoreDict.Values.ElementAt(i) + "]";
        }
    }

    void generateScoreTextObjs()
    {
        for(int i=0; i < scoreTextObjCount; i++) {
            createNewScoreTextObj();
        }
    }

    void createNewScoreTextObj()
    {
        scoreTextObj = Instantiate(scoreTextPrefab, new Vector2(0, 0), Quaternion.identity, transform);
        scoreTextObjList.Add(scoreTextObj);
    }

    GameObject scoreTextObj;
    public void sendToScene(Vector2 pos, float score, string textColor)
    {
        // When every pooled text is on screen, one more is created and added, so the list then
        // holds it at index 0.
        if (scoreTextObjList.Count == 0)  {
            createNewScoreTextObj();
        }
        GameObject text = scoreTextObjList[0];

        // Only "Green" or "green" selects the green colour; any other value, null included, falls
        // through to orange.
        if (textColor == "Green" || textColor == "green")
        {
            text.GetComponent<Text>().color = green;
        }
        else
        {
            // orange
            text.GetComponent<Text>().color = orange;
        }

        text.transform.position = pos;
        text.GetComponent<scoreText>().sendToScene();
        // Shown with no decimals and rounded, so 250.6 appears as 251.
        text.GetComponent<Text>().text = score.ToString("f0");
        text.GetComponent<scoreText>().enabled = true;
        // Removed before the delay so that a second call within the same second takes a different
        // text.
        scoreTextObjList.Remove(text);
        StartCoroutine(removeFromScene(text));
    }

    /// <summary>
    /// After one second the text is cleared, its scoreText component is disabled, and it rejoins
    /// the end of the pool for reuse.
    /// </summary>
    IEnumerator removeFromScene(GameObject scoreTextobj)
    {
        yield return new WaitForSeconds(1);
        scoreTextObjList.Add(scoreTextobj);
        scoreTextobj.GetComponent<Text>().text = string.Empty;
        scoreTextobj.GetComponent<scoreText>().enabled = false;
    }
}
