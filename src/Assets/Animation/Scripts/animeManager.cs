using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only holds the ballCollide list; Start and Update do nothing.
/// </summary>
public class animeManager : MonoBehaviour
{
    public List<GameObject> ballCollide = new List<GameObject>();


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
