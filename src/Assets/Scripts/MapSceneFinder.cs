/*
 * Holds inspector references to the map scene's popups and a list of area objects for other
 * scripts to reach; it has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSceneFinder : MonoBehaviour
{
    public GameObject levelInfoPopup;
    public GameObject settingsPopup;
    public GameObject storePopup;
    public GameObject giftPopup;
    public GameObject characterSelectionPopup;
    public GameObject galleryPopup;
    public List<GameObject> area = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {

    }
}
