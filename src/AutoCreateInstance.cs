/*
 * Lazy singleton: the first Instance read creates a GameObject named after T, keeps it across
 * scene loads and adds T to it.
 */
using UnityEngine;

public class AutoCreateInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance    
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObj = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(gameObj);
                _instance = gameObj.AddComponent<T>();
            }

            return _instance;
        }
    }
}
