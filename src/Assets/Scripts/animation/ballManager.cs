/*
 * Tracks the live balls and handles each ball's removal: scoring carry-over, scene bookkeeping,
 * splash effects, achievements and the win check. assignProperties must run first, since it sets
 * the progression data, loads the skins, fills the impact-particle pool and fetches the
 * achievement component. Impact particles are reused rather than destroyed: triggerImpactParticle
 * takes one from the pool and removeImpactParticle returns it after its effect time.
 * destroyAllBalls reuses destroyBall once per remaining ball, so both paths share the same
 * counters and end-game check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;

public class ballManager : MonoBehaviour
{
    public GameObject eggImpactParticle;
    public Material particleMat;
    /// <summary>
    /// Off-screen parking spot where pooled particles wait between uses.
    /// </summary>
    private Vector2 eggImpactDefaultPos = new Vector2(20, 0);
    /// <summary>
    /// Number of particles created up front by assignProperties.
    /// </summary>
    private int numOfImpactParticles = 5;

    public List<AudioClip> comboSounds = new List<AudioClip>();
	public List<GameObject> basicSplashAnimation = new List<GameObject>();
	public List<GameObject> ballList= new List<GameObject>();
    //pool of impact particle effect
    public List<GameObject> eggImpactParticles = new List<GameObject>();

	//ball prefabs
	public GameObject defaultBall;
	public GameObject ballPrefab;
	public int ballNumOnScene = 0;
	public int splitBallOnScene;

	public ScriptManager scriptManagerScript;
	private jsonProgression playerProgressionScript;

	public collectorManager collectorManagerScript;

    public objective objectiveScript;

    public sceneInfo sceneInfoScript;

    public HapticBridge hapticBridgeComponent;

    public bool bonusBallDestroyed;
    public bool allBonusBallFired;
    public int bonusBallScore = 1000;
    public float bonusBallsLifeTimeDuration = 5f;

    string ballPrefabsPath;

    ScoreManager scoreManagerComponent;

    JsonAchievement jsonAchievementComponent;
    int deathsplash;
    public int powerUpCollected;
    public int ingredientsHitInARow;

    public float scoreMultiplier = 1.0f;
    float MaxedScoreMultiplier = 3.0f;

    GameObject impactParticle;
    GameObject targetParticle;
    ParticleSystem particleComponent;

    int randomNum;
    ballProperties ballScript;
    GameObject tutorialObj;

    // Use this for initialization
    void Start()
	{
    }

	public List<GameObject> availableBallSkins = new List<GameObject>();
	public void assignProperties(jsonProgression progressionScript, HapticBridge hapticBridge)
	{

		//reassign jsonProgression to ballManager
		hapticBridgeComponent = hapticBridge;
		playerProgressionScript = progressionScript;
        ballPrefabsPath = playerProgressionScript.ballPrefabsPath;
		updateBallSkins();
        // Prewarms the pool so the first impacts do not instantiate.
        for (int i = 0; i < numOfImpactParticles; i++)
        {
            createImpactParticle();
        }

        jsonAchievementComponent = scriptManagerScript.jsonAchievementComponent;
	}
    public void updateDeathSplashPowerupAchievement()
    {
        jsonAchievementComponent.updateAchievementList("eggSplashed", deathsplash);
        jsonAchievementComponent.updateAchievementList("PowerUp", powerUpCollected);
        checkHitInARowAchievement();
    }
    
    void checkHitInARowAchievement()
    {
        // Only pushes a new value when this game's best streak beats the stored current progress.
        if (ingredientsHitInARow > jsonAchievementComponent.GetFloatValueOf("26", "currentprogress"))
        {
            jsonAchievementComponent.updateAchievementList("hitIngredientsInARow", ingredientsHitInARow);
        }
    }

    void createImpactParticle()
    {
        impactParticle = Instantiate(eggImpactParticle, eggImpactDefaultPos, Quaternion.identity) as GameObject;
        eggImpactParticles.Add(impactParticle);
    }
    //detect if first object in list is been used

    public void triggerImpactParticle(Vector2 targetPos)
    {
        //in case particle is fully occupied, it will create a replicate for every trigger until the particles are available within the script
        if (eggImpactParticles.Count == 0)
        {
            // An empty pool gets a fresh particle, which later joins the pool when its coroutine
            // ends, so the pool grows under heavy use.
            createImpactParticle();

        }

        // The particle is taken out of the pool while it plays, so overlapping impacts never share
        // one object.
        targetParticle = eggImpactParticles[0];
        eggImpactParticles.Remove(eggImpactParticles[0]);
        targetParticle.transform.position = targetPos;

        StartCoroutine(removeImpactParticle(targetParticle));
    }

    IEnumerator removeImpactParticle(GameObject particle)
    {
        particleComponent = particle.GetComponent<ParticleSystem>();
        // Waits long enough for the last emitted particle to die: emission duration plus particle
        // lifetime, e.g. 1 s + 0.5 s = 1.5 s.
        float effectDuration = (particleComponent.startLifetime + particleComponent.duration);
        particle.GetComponent<ParticleSystem>().Play();
        yield return new WaitForSeconds(effectDuration);
        particle.transform.position = eggImpactDefaultPos;
        // Back in the pool only after the effect has finished.
        eggImpactParticles.Add(particle);

        eggImpactParticle.transform.position = eggImpactDefaultPos;
    }

    public void updateScoreMultiplier(bool increaseMultiplier)
    {
        if (increaseMultiplier)
        {
            // Each combo step adds 0.1 only while below 3.0, so from 1.0 it takes about twenty
            // increases; passing false resets to 1.0.
            if (scoreMultiplier < MaxedScoreMultiplier)
            {
                scoreMultiplier += 0.1f;
            }
        }
        else scoreMultiplier = 1.0f;
    }

    public void randomSelectBallSkin()
    {
        // The integer Range excludes its maximum, so the index is 0 to Count-1.
        randomNum = Random.Range(0, availableBallSkins.Count);
        if (availableBallSkins.Count == 0)
        {
            ballPrefab = defaultBall;
        }
        else
        {
            ballPrefab = availableBallSkins[randomNum];
        }
    }

	void updateBallSkins()
	{
        // Builds the skin list from the player's selected character names, loading each prefab by
        // name from Resources when the File.Exists test on dataPath plus ballPrefabsPath is false.
        foreach (string skinName in playerProgressionScript.selectedCharacterList)
        {
            if (!File.Exists(Application.dataPath + playerProgressionScript.ballPrefabsPath))
            {
                availableBallSkins.Add(Resources.Load<GameObject>("Prefabs/02_Level/BallPrefabs/" + skinName));
                
            }
            else print("ballManager ERROR: updateBallSkin() -  unable to find ballSkin");
        }
	}

    public void destroyBall(GameObject ballObj, bool deathSplash)
    {
        Debug.Log("destroy ball" );
        ballScript = ballObj.GetComponent<ballProperties>();

        // Keeps the longest streak any destroyed ball reached during this game.
        if (ballScript.numOfIngredientsHitInARow > ingredientsHitInARow) ingredientsHitInARow = ballScript.numOfIngredientsHitInARow;

        // The counter, not ballList, is what atLeastOneBallOnScene reads.
        ballNumOnScene--;
        ballList.Remove(ballObj);
        //remove destoryed obj from sceneInfo
        for (int i = 0; i < ballScript.destroyedObjDict.Count; i++)
        {
            // Keys and Values enumerate in the same order, so the same index pairs each key with
            // its own value.
            sceneInfoScript.subtractSceneObj(ballScript.destroyedObjDict.Keys.ElementAt(i), ballScript.destroyedObjDict.Values.ElementAt(i));
        }

        if (deathSplash) { createSplashAnimationObj(ballObj); deathsplash++; }

        // Destroy takes effect at the end of the frame; the list and counter are already updated
        // for the checks below.
        Destroy(ballObj);
        scriptManagerScript.cannonScript.checkSpawnBallCondition(false);

        //end game
        if (!atLeastOneBallOnScene() && allBonusBallFired)
        {
            Debug.Log("DELAY TRIGGER");
            // Wins only when no ball is left and every bonus ball has been fired.
            scriptManagerScript.gameStatusScript.currentStatus = gameStatus.gameStatuses.won;
        }
        else
        {
            Debug.Log("bonus ball fired = " + atLeastOneBallOnScene());
            Debug.Log("bonus ball fired = " + allBonusBallFired);
        }

        //tutorial condition
        if (Application.loadedLevelName == "00_Tutorial")
        {
            tutorialObj = GameObject.Find("TutorialSettings");
            if (tutorialObj != null)
            {
                tutorialObj.GetComponent<Tutorial_Logic>().enableTryCookWithTomatoObjective();
            }
        }
        // Runs last, after the counters, list and status have all been updated.
        scriptManagerScript.objectiveScript.checkEndGame();
    }

    //in case of bonus ball and ball have being destroyed one frame before last ball
    public IEnumerator delayDestroyAllballs(float duration)
    {
        // Waiting first lets balls already being destroyed in the current frame finish before the
        // sweep.
        yield return new WaitForSeconds(duration);
        destroyAllBalls();
    }

    int totalBalls;
    void destroyAllBalls()
    {
        // The count is captured first because each destroyBall call shrinks ballList; the loop
        // always handles index 0.
        totalBalls = ballList.Count;

        Debug.Log("start = " + Time.realtimeSinceStartup);

        for (int i = 0; i < totalBalls; i++)
        {
            //effect to everyball to increase their score
            Debug.Log("score - before: " + scriptManagerScript.basicSettingsScript.totalScore);

            // A bonus ball adds bonusBallScore, e.g. 1000, shown 0.2 units below the ball; any
            // other ball adds half of it, 500.
            if (ballList[0].gameObject.GetComponent<ballProperties>().isBonusBall)
            {
                Debug.Log("is Bonus ball");

                scriptManagerScript.basicSettingsScript.UpdatePlayerScore(bonusBallScore);
                scriptManagerScript.ScoreManagerScript.sendToScene(new Vector2(ballList[0].transform.position.x, ballList[0].transform.position.y - 0.2f), bonusBallScore, "orange");

            }
            else
            {
                float speedRemainScore = bonusBallScore * 0.5f;
                Debug.Log("not Bonus ball");
                scriptManagerScript.ScoreManagerScript.sendToScene(ballList[0].transform.position, speedRemainScore, "orange");
                scriptManagerScript.basicSettingsScript.UpdatePlayerScore(speedRemainScore);
            }
            Debug.Log("score - after: " + scriptManagerScript.basicSettingsScript.totalScore);

            // Passing true makes each swept ball splash and count toward the splash achievement.
            destroyBall(ballList[0].gameObject, true);
        }
    }

    public bool atLeastOneBallOnScene()
    {
        bool result = false;
        if (ballNumOnScene > 0)
        {
            result = true;
        }
        return result;
    }

    void createSplashAnimationObj(GameObject ballObj)
    {
        scriptManagerScript.popupMenuScript.delayedWinPopup();
        randomNum = Random.Range(0, basicSplashAnimation.Count);

        // The integer Range picks a z rotation from 0 to 360 degrees inclusive.
        Instantiate(basicSplashAnimation[randomNum], ballObj.transform.position, Quaternion.Euler(0, 0, Random.Range(0, 361)));
    }
}
