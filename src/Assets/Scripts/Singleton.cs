/*
 * Gives one shared instance of T: the Instance getter finds an existing component or creates one,
 * and Awake claims or rejects each instance.
 */
using UnityEngine;

// One instance kept across scenes, found or created on first use; a second one removes itself.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<T>();

                if (instance == null) {
                    GameObject singletonObj = new GameObject(typeof(T).Name);
                    // AddComponent runs Awake at once, so a created instance is also kept across
                    // scene loads.
                    instance = singletonObj.AddComponent<T>();
                    Debug.Log("Singleton: created " + typeof(T).Name);
                }
            }
            return instance;
        }
    }

    protected virtual void Awake () {
        if (instance == null || instance == this) {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        } else {
            Debug.Log("Singleton: a second " + typeof(T).Name + " removed itself");
            // Only the duplicate component is removed; its GameObject and other components stay.
            Destroy(this);
        }
    }
}
