using UnityEngine;

public class auto_Destroy : MonoBehaviour
{

    public int timer = 2;

    // Start is called before the first frame update
    void Start()
    {
        // The int timer converts to float seconds, counted from Start.
        Destroy(gameObject, timer);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
