/*
 * Each frame, runs the assigned controller's drag and inertia step and keeps whether a drag is
 * active.
 */
using UnityEngine;
using ALRATO.Handlers;

public class MenuPageScipt : MonoBehaviour
{
    public FSScrollController scrollController;

    private bool scrolling;

    void Awake()
    {
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        scrolling = scrollController.ScrollController();
    }
}
