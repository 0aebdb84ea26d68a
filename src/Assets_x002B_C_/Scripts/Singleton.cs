using UnityEngine;

// Base of the game's one-of-a-kind components (LocaleHelper : Singleton<LocaleHelper>), reached through
// LocaleHelper.Instance / Singleton<LocaleHelper>.Instance.
// Instance is the one in the scene (it registers itself in Awake), or, when there is none, a new GameObject named
// after the type with the component on it. Either way it is kept across scenes; a second one removes itself.
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    private static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<T>();

                if (instance == null) {
                    GameObject singletonObj = new GameObject(typeof(T).Name);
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
            Destroy(this);
        }
    }
}
