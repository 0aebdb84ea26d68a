using UnityEngine;
using UnityEngine.UI;

public class objectiveTextIcon : MonoBehaviour {

	public GameObject topPanelIconsObj;
	private objective objectiveScript;
	private float targetScale = 1;//for scale up up the ingredientIcon which matches the ingredientDestroyed
	public Tutorial_Logic tutorialLogicComponent;


	void Start () {
	}

	public void assignProperties(objective theObjectiveScript){
		objectiveScript = theObjectiveScript;
	}

	/// <summary>
	/// Acts only in "03_Level" and "00_Tutorial", and only when winning by clearing ingredients.
	/// The icons under topPanelIconsObj are indexed in step with targetRemain and targetName. Child
	/// 1 of each icon holds the count text and child 0 the animator.
	/// </summary>
	public void ingredientIconTextCheck(bool winByClearingIngredients){
		if(UnityEngine.Application.loadedLevelName == ("03_Level") || UnityEngine.Application.loadedLevelName == ("00_Tutorial")){
			if (winByClearingIngredients){
				// Reset here and not re-summed inside this loop.
				objectiveScript.totalTargetRemain = 0;
				//count the remainder total of each children
				for (int i=0; i < topPanelIconsObj.transform.childCount; i++){

					//update the children's remain count
					if (objectiveScript.targetRemain[i] > 0 && objectiveScript.targetName[i] != null){
						topPanelIconsObj.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = objectiveScript.targetRemain[i].ToString();		
					}

					//hide the remain number on the icons where the count totals to zero
					if(objectiveScript.targetRemain[i] == 0){
						topPanelIconsObj.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = null;

						//check if the icon png has been displayed to the user before enabling the ingredient animation
						if(topPanelIconsObj.transform.GetChild(i).GetComponent<Image>().sprite != null){
							topPanelIconsObj.transform.GetChild(i).GetChild(0).GetComponent<Animator>().enabled = true;
						}

					}

				}
			}
		}
		else{
			Debug.Log("[objectiveTextIcon] ingredientIconTextCheck() - do nothing");
		}
	}

	/// <summary>
	/// The second replace runs on the result of the first. With "a" to "b" and then "b" to "c", "a"
	/// ends up as "c".
	/// </summary>
	private void textConversion(string originalString, string oldString1, string newString1, string oldString2, string newString2, out string finalString){
		newString1 = originalString.Replace(oldString1, newString1);
		newString2 = newString1.Replace(oldString2, newString2);
		finalString = newString2;
	}
	private void addIconText(){

	}
}
