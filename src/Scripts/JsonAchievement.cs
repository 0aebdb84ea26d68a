/*
 * Tracks achievement progress. getJsonFiles reads the definitions from a bundled resource, copies
 * a bundled progress template to persistent storage when no save exists, and merges the saved
 * progress into achievementList by id. The update methods and rewardCollected change the in-memory
 * entries and rewrite the matching entry in the save file. Start and Update count one play session
 * per 24-hour window kept in PlayerPrefs. sortList builds rearrangedList in display order, and the
 * three getters read single fields by id. Start runs getJsonFiles before any session is counted,
 * because saving needs the loaded progress array and path.
 */
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

public class JsonAchievement : MonoBehaviour
{
    JSONArray achievementJsonArray;

    /// <summary>
    /// Root node of the save file. The whole node is serialised on every save, so edits made to
    /// playerProgressJsonArray, its "AchievementsProgress" array, reach disk through it.
    /// </summary>
    JSONNode playerProgressJsonNode;
    JSONArray playerProgressJsonArray;

    string achievementFileName = "achievements";
    string playerProgressFileName = "achievements_save";
    /// <summary>
    /// Both paths point at the same achievements_save.json file under persistentDataPath.
    /// </summary>
    string playerProgressPath;
    string achievementPath;

    public List <AchievementData> achievementList = new List<AchievementData>();
    public List<PlayerProgressData> playerProgressList = new List<PlayerProgressData>();


    public List<string> typesOfCondition = new List <string>();

    /// <summary>
    /// Moment at which the next play session is counted; it is stored as a string under the
    /// "nextDay" PlayerPrefs key.
    /// </summary>
    System.DateTime targetTime;
    bool enableCountdownTimer;

    /// <summary>
    /// Display-ordered view built by sortList. It holds the same AchievementData objects as
    /// achievementList, not copies.
    /// </summary>
    public List<AchievementData> rearrangedList;

    void Start()
    {
        achievementPath = Path.Combine(Application.persistentDataPath, "achievements_save.json");

        getJsonFiles();

        // On first launch there is no stored deadline, so one session is counted now and the next
        // falls due 24 hours later. Later launches resume the stored deadline; if it has already
        // passed, Update counts the session on its first frame.
        if (!PlayerPrefs.HasKey("nextDay")){

            getFutureTime();
            PlayerPrefs.SetString("nextDay", targetTime.ToString());

            //adding play session once per day
            updateAchievementList("playSessions", 1);
            


        }else{
            targetTime = System.DateTime.Parse(PlayerPrefs.GetString("nextDay"));
        }

        // Set only after targetTime is loaded. Against a default DateTime the check in Update
        // would report the deadline as reached at once.
        enableCountdownTimer = true;

        }

    void Update(){

        if (enableCountdownTimer){
            // Adds at most one session per passed deadline. For example, a deadline that passed
            // three days ago still adds only 1 and then moves the deadline to now plus 24 hours.
            if (hasReachedTargetTime()){

            enableCountdownTimer = false;

            updateAchievementList("playSessions", 1);

            getFutureTime();
            PlayerPrefs.SetString("nextDay", targetTime.ToString());
            Debug.Log(targetTime);

            enableCountdownTimer = true;

            }
        }

    }

    void getFutureTime(){
        targetTime = System.DateTime.Now.AddHours(24);
    }

    public bool hasReachedTargetTime(){
        
        // True once the deadline lies in the past. A target 10 s ahead gives +10 and false; one 5
        // s behind gives -5 and true.
        bool reach = false;

        if (targetTime.Subtract(System.DateTime.Now).TotalSeconds < 0)
            reach = true;

        return reach;

    }

    void OnApplicationFocus(bool hasFocus){

        if (!hasFocus){

        }
    }

    void checkAchievementList(){

        for (int i = 0; i < rearrangedList.Count; i++){

            Debug.Log("id: " + rearrangedList[i].id + "; title: " + rearrangedList[i].title + "; " + rearrangedList[i].currentprogress 

            + "/" + rearrangedList[i].finishProgress + "; current tier" + rearrangedList[i].currentTier + "; tier " + rearrangedList[i].tier + "; obtained reward = " + rearrangedList[i].obtainedRewards);

        }

    }


    /// <summary>
    /// The order of the four passes is the display order: claimable, in progress, untouched,
    /// collected. sortCompletedList must run first because it creates the new list that the others
    /// append to.
    /// </summary>
    public void sortList(){

        sortCompletedList();

        sortInProgressList();

        sortNoProgressList();

        sortCollectedList();

        checkAchievementList();

    }

    void sortCompletedList(){

        rearrangedList = new List<AchievementData>();

        // An entry is only taken while its currentTier equals its own tier. So among entries whose
        // currentTier is 2, only the tier-2 ones are listed here.
        for (int i = 0; i < achievementList.Count; i++){


            //completed but not reward claimed
            if (achievementList[i].currentprogress >= achievementList[i].finishProgress && achievementList[i].obtainedRewards == 0 
            && achievementList[i].currentTier == achievementList[i].tier){
                
                rearrangedList.Add(achievementList[i]);

            }

        
        }



    }

    void sortInProgressList(){

        // In progress means strictly between zero and finishProgress, e.g. 3 of 5.
        for (int i = 0; i < achievementList.Count; i++){

            
            //in progress
            if (achievementList[i].currentprogress > 0 && achievementList[i].currentprogress < achievementList[i].finishProgress &&
            achievementList[i].currentTier == achievementList[i].tier){

                rearrangedList.Add(achievementList[i]);

            }

        }

    }


    void sortNoProgressList(){

        for (int i = 0; i < achievementList.Count; i++){

     
            //no progress
            if (achievementList[i].currentprogress == 0 && achievementList[i].currentTier == achievementList[i].tier){

                rearrangedList.Add(achievementList[i]);

            }

        }

    }

    void sortCollectedList(){

        for (int i = 0; i < achievementList.Count; i++){

       
            //collected
            if (achievementList[i].currentprogress >= achievementList[i].finishProgress && achievementList[i].obtainedRewards == 1){

                if (achievementList[i].currentTier == achievementList[i].tier){

                    rearrangedList.Add(achievementList[i]);

                }else if (achievementList[i].currentTier - 1 == achievementList[i].tier){

                    rearrangedList.Add(achievementList[i]);

                }

            }

        }

    }

    void getJsonFiles(){

        // Resources.Load takes the asset name without an extension and returns null when no such
        // asset exists.
        TextAsset m_achievementFile = Resources.Load (achievementFileName) as TextAsset;
        JSONNode achievementNode = new JSONNode();

        achievementNode = JSONNode.Parse(m_achievementFile.text);

        achievementJsonArray = achievementNode["Achievements"].AsArray;

        for (int i = 0; i < achievementJsonArray.Count; i++){

            JSONNode jsonContent = achievementJsonArray[i];

            // ToString on a string node keeps the quotes, so each text field has its quotes
            // replaced by spaces and trimmed, e.g. "a1" in quotes becomes a1. Progress starts at
            // 0, currentTier at 1 and obtainedRewards at 0 until saved values are merged below.
            AchievementData achievement = new AchievementData (
                jsonContent["achievementid"].ToString().Replace('"',' ').Trim(), 
                jsonContent["maxprogress"].AsFloat, 
                0,
                jsonContent["achievementtitle"].ToString().Replace ('"',' ').Trim(),
                jsonContent["condition"].ToString().Replace('"', ' ').Trim(),
                1,
                jsonContent["tier"].AsInt,
                jsonContent["rewardtype"].ToString().Replace('"', ' ').Trim(),
                jsonContent["reward"].AsInt,
                0
            );


            achievementList.Add (achievement);

        }

        //open player achievements progress file

        TextAsset m_playerProgressFile = Resources.Load (playerProgressFileName) as TextAsset;
        JSONNode templateNode = new JSONNode();

        templateNode = JSONNode.Parse(m_playerProgressFile.text);

        //Check if save achievements file exists, if not create it
        if (!File.Exists (achievementPath)){
                    
            // The template is written only when no save exists, so existing progress is not
            // overwritten on load.
            File.WriteAllText(achievementPath, templateNode.ToString()); 
        
        }


        playerProgressPath = Path.Combine(Application.persistentDataPath, "achievements_save.json");

        playerProgressJsonNode = JSONNode.Parse(File.ReadAllText (playerProgressPath));

        playerProgressJsonArray = playerProgressJsonNode["AchievementsProgress"].AsArray;

        for (int i = 0; i < playerProgressJsonArray.Count; i++){

            JSONNode jsonContent = playerProgressJsonArray[i];

            PlayerProgressData playerProgress = new PlayerProgressData (
                jsonContent["achievementid"].ToString().Replace('"',' ').Trim(),
                jsonContent["currentprogress"].AsFloat,
                jsonContent["obtainedrewards"].AsInt,
                jsonContent["currenttier"].AsInt
            );

            playerProgressList.Add (playerProgress);


        }

        // Merges by id. An entry with no saved match keeps its defaults: progress 0, tier 1, not
        // claimed. If an id appears twice in the save, the later match wins.
        for (int i = 0; i < achievementList.Count; i++){

            for (int j = 0; j < playerProgressList.Count; j++){

                if (achievementList[i].id == playerProgressList[j].id){
                    
                    achievementList[i].currentprogress = playerProgressList[j].currentprogress;
                    achievementList[i].obtainedRewards = playerProgressList[j].obtainedRewards;
                    achievementList[i].currentTier = playerProgressList[j].currentTier;

                }

            }

        }

    }


    /// <summary>
    /// Adds playerProgress to every entry with this condition, so all tiers sharing a condition
    /// advance together, and saves each one. For example, two "playSessions" entries at 4 both
    /// become 5. Passing 0 as the tier keeps the stored tier.
    /// </summary>
    public void updateAchievementList(string conditionName, float playerProgress){

        for (int i = 0; i < achievementList.Count; i++){

            if (achievementList[i].condition == conditionName){

                    achievementList[i].currentprogress += playerProgress;

                    saveProgress(achievementList[i].id, achievementList[i].currentprogress, 0);

            }


        }

      

    }

    /// <summary>
    /// Raises currentTier of every entry with this condition. Saving with progress 0 keeps the
    /// stored progress and writes the tier given by the caller.
    /// </summary>
    public void updateTierList(string conditionName, int tier){

        for (int i = 0; i < achievementList.Count; i++){

            if (achievementList[i].condition == conditionName){

                    achievementList[i].currentTier ++;

                    saveProgress(achievementList[i].id, 0, tier);

            }


        }


    }


    /// <summary>
    /// Rewrites one saved entry. A 0 for currentprogress or currentTier means keep the stored
    /// value, and a tier that is still 0 is written as 1. The stored obtainedrewards value is
    /// carried over. The old entry is removed, a new one is appended, and the whole file is
    /// rewritten, so a progress of exactly 0 cannot be written through this method.
    /// </summary>
    void saveProgress(string id, float currentprogress, int currentTier){

        float currentObtained = 0;

        for (int i = 0; i < playerProgressJsonArray.Count; i++){

            if (playerProgressJsonArray[i]["achievementid"].ToString().Replace('"',' ').Trim() == id){
                    

                if (currentprogress == 0){
                    currentprogress = playerProgressJsonArray[i]["currentprogress"].AsFloat;
                }

                if (currentTier == 0){
                    currentTier = playerProgressJsonArray[i]["currenttier"].AsInt;
                }

                currentObtained = playerProgressJsonArray[i]["obtainedrewards"].AsInt;

                playerProgressJsonArray.Remove(playerProgressJsonArray[i]);
            }

        }

        JSONClass entry = new JSONClass();
        entry["achievementid"] = id;
        entry["currentprogress"].AsFloat = currentprogress;

        if (currentTier == 0){
            entry["currenttier"].AsInt = 1;
        }else{
            entry["currenttier"].AsInt = currentTier;
        
        }

        entry["obtainedrewards"].AsFloat = currentObtained;

        playerProgressJsonArray.Add(entry);

        // The array belongs to playerProgressJsonNode, so serialising the root writes the change.
        File.WriteAllText(playerProgressPath.ToString(), playerProgressJsonNode.ToString()); 

    }

    /// <summary>
    /// Marks the reward claimed and advances the tier of every entry sharing its condition through
    /// updateTierList. It then overwrites this entry with its progress, the old tier + 1 and
    /// obtainedrewards 1; for example, tier 2 with progress 5 is saved as progress 5, tier 3,
    /// claimed. For an unknown id nothing changes in memory, but an entry with progress 0 and tier
    /// 0 is still appended.
    /// </summary>
    public void rewardCollected(string id){

        float currentProgress = 0;
        int currentTier = 0;

        for (int i = 0; i < achievementList.Count; i++){

            if (achievementList[i].id == id){

                achievementList[i].obtainedRewards = 1;

                currentProgress = achievementList[i].currentprogress;
                currentTier = achievementList[i].currentTier + 1;
                updateTierList(achievementList[i].condition, currentTier);
                break;

            }

        }

        for (int i = 0; i < playerProgressJsonArray.Count; i++){

            if (playerProgressJsonArray[i]["achievementid"].ToString().Replace('"',' ').Trim() == id){

                playerProgressJsonArray.Remove(playerProgressJsonArray[i]);

            }

        }
        
        JSONClass entry = new JSONClass();

        entry["achievementid"] = id;
        entry["currentprogress"].AsFloat = currentProgress;
        entry["currenttier"].AsInt = currentTier;
        entry["obtainedrewards"].AsInt = 1;

        playerProgressJsonArray.Add(entry);

        File.WriteAllText(playerProgressPath.ToString(), playerProgressJsonNode.ToString());

    }

	/// <summary>
	/// Returns the field from the first entry with the id. An unknown id or field name gives an
	/// empty string.
	/// </summary>
	public string GetStringValueOf (string achId, string fieldName) 
	{
		string val = string.Empty;

		foreach (AchievementData achievementData in achievementList) {
			if (achievementData.id == achId) {
				switch (fieldName) {
				case "achievementtitle":
					val = achievementData.title;
					break;

				case "condition":
					val = achievementData.condition;
					break;

				case "rewardtype":
					val = achievementData.rewardType;
					break;

				default:
				
					break;
				}

				break;
			}
		}

		return val;
	}

	/// <summary>
	/// Returns the field from the first entry with the id. An unknown id or field name gives 0.
	/// </summary>
	public int GetIntValueOf (string achId, string fieldName) 
	{
		int val = 0;

		foreach (AchievementData achievementData in achievementList) {
			if (achievementData.id == achId) {
				switch (fieldName) {
				case "tier":
					val = achievementData.tier;
					break;

				case "reward":
					val = achievementData.rewardValue;
					break;

				case "obtainedrewards":
					val = achievementData.obtainedRewards;
					break;

				default:

					break;
				}

				break;
			}
		}

		return val;
	}

	/// <summary>
	/// "maxprogress" maps to finishProgress. An unknown id or field name gives 0.
	/// </summary>
	public float GetFloatValueOf (string achId, string fieldName) 
	{
		float val = 0;

		foreach (AchievementData achievementData in achievementList) {
			if (achievementData.id == achId) {
				switch (fieldName) {
				case "currentprogress":
					val = achievementData.currentprogress;
					break;
				case "maxprogress":
					val = achievementData.finishProgress;
					break;
				default:

					break;
				}

				break;
			}
		}

		return val;
	}


	/// <summary>
	/// An achievement definition with its saved progress merged in. obtainedRewards is used as a
	/// 0/1 flag, and comparing currentTier with tier decides which sort group the entry joins.
	/// </summary>
	public class AchievementData
    {

        public string id;
        public float finishProgress;
        public float currentprogress;
        public string title;
        public string condition;
        public int currentTier;
        public int tier;
        public string rewardType;
        public int rewardValue;
        public int obtainedRewards;

        public AchievementData(string theId, float theFinishProgress, float theCurrentProgress, string theTitle, string theCondition, int theCurrentTier,
                                int theTier, string theRewardType, int theRewardValue, int theObtainedRewards)
        {

            id = theId;
            finishProgress = theFinishProgress;
            currentprogress = theCurrentProgress;
            title = theTitle;
            condition = theCondition;
            currentTier = theCurrentTier;
            tier = theTier;
            rewardType = theRewardType;
            rewardValue = theRewardValue;
            obtainedRewards = theObtainedRewards;

 
        }


    }

    /// <summary>
    /// One row of the save file, used only to merge progress into AchievementData during loading.
    /// </summary>
    public class PlayerProgressData
    {
        public string id;
        public float currentprogress;
        public int obtainedRewards;
        public int currentTier;

        public PlayerProgressData(string theId, float theCurrentProgress, int theObtainedRewards, int theCurrentTier)
        {
            id = theId;
            currentprogress = theCurrentProgress;
            obtainedRewards = theObtainedRewards;
            currentTier = theCurrentTier;

        }

    }

}
