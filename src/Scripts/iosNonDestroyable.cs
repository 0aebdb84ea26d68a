using UnityEngine;

public class iosNonDestroyable : MonoBehaviour
{
    public static iosNonDestroyable Instance;




    void Awake(){

     // Set before the singleton check, so a duplicate instance still applies the 60 fps target.
     Application.targetFrameRate = 60;

        //only allow the singleton to be created once, othwerwise destroy it
        if (Instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
 
    }

    void Start(){
       
    }
}
