/*
 * Gives one shared instance of T for each type. Instance finds one in the scene, or else adds T to
 * a GameObject named "Manager", creating that object if needed. Awake registers the first
 * instance, destroys the game object of any later one, and keeps the object across scene loads.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Component
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindAnyObjectByType<T>();
                if(_instance == null)
                {
                    GameObject managerObj = GameObject.Find("Manager");
                    if(managerObj == null)
                    {
                        managerObj = new GameObject("Manager");
                    }
                    _instance = managerObj.AddComponent<T>();
                }
            }
            return _instance;
        }
    }

    protected void Awake()
    {
        if (_instance == null)
        {
            _instance = this as T;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
}
