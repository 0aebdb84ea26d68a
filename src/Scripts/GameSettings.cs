/*
 * Keeps the first instance alive across scene loads, destroys later copies at once, and turns off
 * multi-touch on every Awake, duplicates included.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public static GameSettings gameSettings;

    void Awake(){

        if(gameSettings){
            DestroyImmediate(gameObject);
        }else{
            DontDestroyOnLoad(gameObject);

            gameSettings = this;

        }

        Input.multiTouchEnabled = false;
    }


    // Start is called before the first frame update
    void Start()
    {
                 
    }


}
