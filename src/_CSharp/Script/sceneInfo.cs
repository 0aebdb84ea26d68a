/*
 * Counts how many objects of each name are in the scene and keeps that tally as objects are
 * removed. triggerStart fills objDict from every object tagged obj that has objProperties.
 * subtractSceneObj lowers a count, and compareRecipeWithSceneObj reports whether enough of an
 * ingredient remain for a recipe.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class sceneInfo : MonoBehaviour
{
    // track all the object on the scene with different attributes(by its TAG)
    public List<GameObject> objList;
    public List<GameObject> powerupList;
    public List<GameObject> collectorList;
    public Dictionary<string, int> objDict = new Dictionary<string, int>();
    collectorManager collectorManagerScript;
    private void Awake()
    {
        GameObject gameManagerObj = GameObject.Find("GameManager");
        GameObject collectorObj = GameObject.Find("collectors");
        collectorManagerScript = collectorObj.GetComponent<collectorManager>();
    }
    public void triggerStart()
    {
        sumOfAllObjects();
    }
    /// <summary>
    /// Counts by objectName, so three Tomato objects give Tomato:3. The dictionary is not cleared
    /// first, so calling triggerStart twice doubles every count.
    /// </summary>
    void sumOfAllObjects()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("obj");

        foreach (GameObject obj in objs)
        {
            if (obj.GetComponent<objProperties>() != null)
            {
                objProperties objScript = obj.GetComponent<objProperties>();
                if (objDict.ContainsKey(objScript.objectName))
                {
                    objDict[objScript.objectName] += 1;
                }
                else
                {
                    objDict.Add(objScript.objectName, 1);
                }
            }
        }

    }

    /// <summary>
    /// There is no lower bound: subtracting more than remain leaves a negative count. An unknown
    /// name only logs.
    /// </summary>
    public void subtractSceneObj(string destroyedObj, int quantity)
    {
        if (objDict.ContainsKey(destroyedObj))
        {
            objDict[destroyedObj] -= quantity;
        }
        else
        {
            Debug.Log("[sceneInfo] objDict does not contains " + destroyedObj);
        }
    }

    /// <summary>
    /// True when the scene holds at least the required number: 5 on scene against 3 in the recipe
    /// is true, with 2 extra. A name missing from objDict gives false.
    /// </summary>
    public bool compareRecipeWithSceneObj(string ingredientName, int ingredientQuantity)
    {
        if (objDict.ContainsKey(ingredientName))
        {
            Debug.Log("sceneInfo: " + ingredientName + ": " + "[scene " + objDict[ingredientName] + "]" + " " + "[recipe " + ingredientQuantity + "]" + " " + "=" + " " + (objDict[ingredientName] - ingredientQuantity) + " " + "extra " + ingredientName + " on the scene");
            // "extra" means what can be used to match with the recipe dictionary

            if (objDict[ingredientName] >= ingredientQuantity)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            Debug.Log("sceneInfo does not contains " + ingredientName);
            return false;
        }
    }

    public void sceneInfoDebug()
    {
        string log = null;
        foreach (KeyValuePair<string, int> item in objDict)
        {
            // Each entry prints as [name, count], and all entries go on one line.
            log += item.ToString();
        }
        Debug.Log(log);
    }
}
