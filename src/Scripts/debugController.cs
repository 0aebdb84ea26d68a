using UnityEngine;

public class debugController : MonoBehaviour
{

    public bool ball;



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void customDebugLog(string debugGroup, string debugMsg){
    
    }


}
